/*
 * Navigator.js: DayPilot.Navigator, a month calendar: the month's title with previous and next,
 * the day names and a grid of days. A click on a day calls onSelect(day) with the day as a
 * DayPilot.Date number.
 */
(function() {

    var D = DayPilot.Date;
    var DAY = 86400000;

    // options: month (any day in it), selected, monthNames, dayNames, weekStarts, theme, onSelect.
    DayPilot.Navigator = function(parent, options) {
        this.options = options;
        var d = new Date(options.month);
        this.year = d.getUTCFullYear();
        this.month = d.getUTCMonth();
        this.div = DayPilot.div(parent, { backgroundColor: '#ffffff', border: '1px solid #999999', padding: '2px',
            fontFamily: 'Tahoma, sans-serif', fontSize: '8pt', cursor: 'default', width: '175px' });
        this.div.className = this.prefix('main');
        this.draw();
    };

    var proto = DayPilot.Navigator.prototype;

    proto.prefix = function(name) {
        return (this.options.theme || 'navigator_default') + '_' + name;
    };

    proto.move = function(months) {
        var m = this.year * 12 + this.month + months;
        this.year = Math.floor(m / 12);
        this.month = m % 12;
        this.draw();
    };

    proto.draw = function() {
        var self = this;
        var o = this.options;
        this.div.innerHTML = '';

        var title = DayPilot.div(this.div, { display: 'flex', justifyContent: 'space-between', fontWeight: 'bold', padding: '2px' });
        title.className = this.prefix('title');
        var previous = DayPilot.div(title, { cursor: 'pointer', padding: '0px 4px' }, '&lt;');
        previous.className = this.prefix('previous');
        previous.onclick = function() { self.move(-1); };
        DayPilot.div(title, {}, DayPilot.escape(o.monthNames[this.month] + ' ' + this.year)).className = this.prefix('month');
        var next = DayPilot.div(title, { cursor: 'pointer', padding: '0px 4px' }, '&gt;');
        next.className = this.prefix('next');
        next.onclick = function() { self.move(1); };

        var grid = DayPilot.div(this.div, { display: 'grid', gridTemplateColumns: 'repeat(7, 25px)', textAlign: 'center' });
        for (var i = 0; i < 7; i++) {
            DayPilot.div(grid, { color: '#666666' }, DayPilot.escape(o.dayNames[(i + o.weekStarts) % 7])).className = this.prefix('dayheader');
        }
        var first = Date.UTC(this.year, this.month, 1);
        var start = first - ((new Date(first).getUTCDay() - o.weekStarts + 7) % 7) * DAY;
        for (var j = 0; j < 42; j++) {
            this.day(grid, start + j * DAY);
        }
    };

    proto.day = function(grid, day) {
        var o = this.options;
        var inMonth = new Date(day).getUTCMonth() === this.month;
        var div = DayPilot.div(grid, { padding: '2px 0px', cursor: 'pointer', color: inMonth ? '#000000' : '#aaaaaa',
            backgroundColor: day === o.selected ? '#c8d8f0' : '' }, '' + new Date(day).getUTCDate());
        div.className = this.prefix(inMonth ? 'day' : 'dayother');
        div.setAttribute('data-day', D.format(day));
        div.onclick = function() { o.onSelect(day); };
    };

})();

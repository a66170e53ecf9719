/*
 * Datepicker.js: the client side of DayPilotDatePicker. The server's script creates
 * new DayPilot.DatePicker() and sets element (the picker's span), target and targetType
 * (TextBox, Label or none), pattern, resetTarget, theme, monthNames, dayNames, weekStarts and
 * timeRangeSelected(start, end). show() opens a month calendar under the span; a picked day is
 * written into the target in the pattern and passed to timeRangeSelected.
 */
(function() {

    var D = DayPilot.Date;
    var open = null;

    document.addEventListener('mousedown', function(ev) {
        if (open && !open.div.contains(ev.target)) {
            open.close();
        }
    });

    // The .NET date format tokens the pattern may hold; anything else is written as it is.
    var tokens = /yyyy|yy|MMMM|MMM|MM|M|dddd|ddd|dd|d|'[^']*'/g;

    DayPilot.DatePicker = function() {
        this.weekStarts = 0;
        this.resetTarget = true;
    };

    var proto = DayPilot.DatePicker.prototype;

    proto.format = function(day) {
        var d = new Date(day);
        var names = this.monthNames;
        return this.pattern.replace(tokens, function(t) {
            switch (t) {
                case 'yyyy': return '' + d.getUTCFullYear();
                case 'yy': return D.pad(d.getUTCFullYear() % 100);
                case 'MMMM': return names[d.getUTCMonth()];
                case 'MMM': return names[d.getUTCMonth()].substring(0, 3);
                case 'MM': return D.pad(d.getUTCMonth() + 1);
                case 'M': return '' + (d.getUTCMonth() + 1);
                case 'dddd':
                case 'ddd': return '';
                case 'dd': return D.pad(d.getUTCDate());
                case 'd': return '' + d.getUTCDate();
                default: return t.substring(1, t.length - 1);
            }
        });
    };

    // The day a text in the pattern names, or null.
    proto.parse = function(text) {
        var order = [];
        var source = this.pattern.replace(/[.*+?^${}()|[\]\\]/g, '\\$&').replace(/yyyy|yy|MMMM|MMM|MM|M|dd|d/g, function(t) {
            order.push(t);
            return t.charAt(0) === 'M' && t.length > 2 ? '(\\S+)' : '(\\d+)';
        });
        var m = new RegExp('^' + source + '$').exec((text || '').trim());
        if (!m) {
            return null;
        }
        var y = null, month = null, day = null;
        for (var i = 0; i < order.length; i++) {
            var v = m[i + 1];
            switch (order[i].charAt(0)) {
                case 'y': y = order[i] === 'yy' ? 2000 + parseInt(v, 10) : parseInt(v, 10); break;
                case 'M': month = order[i].length > 2 ? this.monthIndex(v) : parseInt(v, 10) - 1; break;
                case 'd': day = parseInt(v, 10); break;
            }
        }
        if (y === null || month === null || month < 0 || day === null) {
            return null;
        }
        return Date.UTC(y, month, day);
    };

    proto.monthIndex = function(name) {
        for (var i = 0; i < 12; i++) {
            if (this.monthNames[i] === name || this.monthNames[i].substring(0, 3) === name) {
                return i;
            }
        }
        return -1;
    };

    proto.targetElement = function() {
        return this.target ? DayPilot.$(this.target) : null;
    };

    // The day the calendar opens at: the target's date (resetTarget), else the last pick.
    proto.startDay = function() {
        var target = this.targetElement();
        if (this.resetTarget && target) {
            var day = this.parse(this.targetType === 'TextBox' ? target.value : target.textContent);
            if (day !== null) {
                return day;
            }
        }
        return this.picked !== undefined ? this.picked : D.day(D.fromLocal(new Date()));
    };

    proto.show = function() {
        var self = this;
        if (open) {
            open.close();
        }
        var span = DayPilot.$(this.element);
        var a = DayPilot.abs(span);
        this.div = DayPilot.div(document.body, { position: 'absolute', left: a.x + 'px', top: (a.y + a.h) + 'px', zIndex: 100 });
        var selected = this.startDay();
        new DayPilot.Navigator(this.div, { month: selected, selected: selected, monthNames: this.monthNames,
            dayNames: this.dayNames, weekStarts: this.weekStarts, theme: this.theme,
            onSelect: function(day) { self.pick(day); } });
        open = this;
    };

    proto.pick = function(day) {
        this.picked = day;
        var target = this.targetElement();
        if (target && this.targetType === 'TextBox') {
            target.value = this.format(day);
        }
        else if (target && this.targetType === 'Label') {
            target.textContent = this.format(day);
        }
        this.close();
        this.timeRangeSelected(D.format(day), D.format(day + 86400000));
    };

    proto.close = function() {
        if (this.div && this.div.parentNode) {
            this.div.parentNode.removeChild(this.div);
        }
        this.div = null;
        if (open === this) {
            open = null;
        }
    };

})();

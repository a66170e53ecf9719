/*
 * SchedulerDynamic.js: the client side of DayPilotSchedulerDynamic. The server's init script
 * creates new DayPilotDynamic.Dynamic(clientID), sets its properties and calls Init(), which draws
 * into the div the control rendered. User actions follow their *Handling property: JavaScript
 * (the *Custom function), PostBack (__doPostBack) or CallBack (WebForm_DoCallback).
 */
var DayPilotDynamic = window.DayPilotDynamic || {};
window.DayPilotDynamic = DayPilotDynamic;

DayPilotDynamic.Dynamic = function(id) {
    this.id = id;
    this.rows = [];
    this.events = [];
    this.colors = [];
};

(function() {

    var D = DayPilot.Date;
    var DAY = 86400000;
    var proto = DayPilotDynamic.Dynamic.prototype;

    proto.callbackError = function(result, context) {
        alert(result);
    };

    proto.Init = function() {
        var self = this;
        this.start = D.fromLocal(this.startDate);
        this.tagFieldList = this.tagFields ? this.tagFields.split(',') : [];
        this.drawAll(this.scrollX, this.scrollY);
        this.applyColors(this.colors, this.scrollX, this.scrollY);

        document.addEventListener('mousemove', function(ev) { self.dragMove(ev); });
        document.addEventListener('mouseup', function(ev) { self.dragEnd(ev); });

        this.afterRender(null, false);
    };

    // Timeline: the same cells as the server's prepareTimeline and includeCell.

    function hours(ms) {
        return (ms - D.day(ms)) / 3600000;
    }

    proto.includeCell = function(start, end) {
        if (this.showNonBusinessHours) {
            return true;
        }
        var day = new Date(start).getUTCDay();
        if (day === 0 || day === 6) {
            return false;
        }
        if (this.cellDuration < 1440) {
            if (hours(end) <= this.businessBeginsHour) {
                return false;
            }
            if (hours(start) >= this.businessEndsHour) {
                return false;
            }
        }
        return true;
    };

    proto.prepareTimeline = function() {
        var timeline = [];
        var end = this.start + this.days * DAY;
        var step = this.cellDuration * 60000;
        var now = this.start;
        var next = now + step;
        while (next <= end) {
            if (this.includeCell(now, next)) {
                timeline.push({ start: now, end: next });
            }
            now = next;
            next = now + step;
        }
        this.timeline = timeline;
    };

    proto.isBusiness = function(start) {
        var d = new Date(start);
        var h = d.getUTCHours();
        return h >= this.businessBeginsHour && h < this.businessEndsHour && d.getUTCDay() !== 0 && d.getUTCDay() !== 6;
    };

    // The x position of a time; a time in a hidden gap snaps to the next visible cell.
    proto.pos = function(ms) {
        var t = this.timeline;
        var w = this.cellWidth;
        for (var i = 0; i < t.length; i++) {
            if (ms < t[i].start) {
                return i * w;
            }
            if (ms < t[i].end) {
                return i * w + (ms - t[i].start) / (t[i].end - t[i].start) * w;
            }
        }
        return t.length * w;
    };

    proto.rowIndex = function(value) {
        for (var i = 0; i < this.rows.length; i++) {
            if (this.rows[i].Value === value) {
                return i;
            }
        }
        return -1;
    };

    // Drawing.

    proto.drawAll = function(scrollX, scrollY) {
        var self = this;
        this.prepareTimeline();

        var headerHeight = this.headerHeight;
        var rowsHeight = this.rows.length * this.cellHeight;
        var innerWidth = this.timeline.length * this.cellWidth;
        var viewWidth = this.width - this.rowHeaderWidth;
        var viewHeight = Math.min(this.height - 2 * headerHeight, rowsHeight + 17);

        var c = DayPilot.$(this.id);
        c.innerHTML = '';
        var s = c.style;
        s.position = 'relative';
        s.width = this.width + 'px';
        s.height = (2 * headerHeight + viewHeight) + 'px';
        s.border = '1px solid ' + this.borderColor;
        s.backgroundColor = this.backColor;
        s.overflow = 'hidden';
        s.userSelect = 'none';
        s.boxSizing = 'content-box';

        var font = { fontFamily: this.timeHeaderFontFamily, fontSize: this.timeHeaderFontSize, color: this.timeHeaderFontColor };

        DayPilot.div(c, { position: 'absolute', left: '0px', top: '0px', width: (this.rowHeaderWidth - 1) + 'px',
            height: (2 * headerHeight - 1) + 'px', backgroundColor: this.colHeaderBackColor,
            borderRight: '1px solid ' + this.headerSeparatorColor, borderBottom: '1px solid ' + this.headerSeparatorColor });

        // row header
        var rowOuter = DayPilot.div(c, { position: 'absolute', left: '0px', top: 2 * headerHeight + 'px',
            width: this.rowHeaderWidth + 'px', height: viewHeight + 'px', overflow: 'hidden' });
        var rowInner = DayPilot.div(rowOuter, { position: 'relative', height: (rowsHeight + 17) + 'px' });
        this.rowHeaderDivs = [];
        for (var r = 0; r < this.rows.length; r++) {
            var row = this.rows[r];
            var rd = DayPilot.div(rowInner, { position: 'absolute', left: '0px', top: r * this.cellHeight + 'px',
                width: (this.rowHeaderWidth - 5) + 'px', height: (this.cellHeight - 1) + 'px', paddingLeft: '4px',
                backgroundColor: row.BgColor || this.rowHeaderBackColor, borderBottom: '1px solid ' + this.headerSeparatorColor,
                borderRight: '1px solid ' + this.headerSeparatorColor, overflow: 'hidden', whiteSpace: 'nowrap',
                fontFamily: font.fontFamily, fontSize: font.fontSize, color: font.color, lineHeight: (this.cellHeight - 1) + 'px' }, row.InnerHTML);
            if (row.ToolTip) {
                rd.title = row.ToolTip;
            }
            rd.className = 'scheduler_rowheader';
            this.rowHeaderDivs.push(rd);
        }

        // time header
        var timeOuter = DayPilot.div(c, { position: 'absolute', left: this.rowHeaderWidth + 'px', top: '0px',
            width: viewWidth + 'px', height: 2 * headerHeight + 'px', overflow: 'hidden' });
        var timeInner = DayPilot.div(timeOuter, { position: 'relative', width: (innerWidth + 17) + 'px', height: 2 * headerHeight + 'px' });
        this.drawTimeHeader(timeInner, font);

        // cells and events
        var main = DayPilot.div(c, { position: 'absolute', left: this.rowHeaderWidth + 'px', top: 2 * headerHeight + 'px',
            width: viewWidth + 'px', height: viewHeight + 'px', overflow: 'auto' });
        var inner = DayPilot.div(main, { position: 'relative', width: innerWidth + 'px', height: rowsHeight + 'px', overflow: 'hidden' });
        main.className = 'scheduler_main';
        this.main = main;
        this.inner = inner;
        this.shadow = null;
        this.eventDivs = null;
        this.cells = [];
        for (var y = 0; y < this.rows.length; y++) {
            var line = [];
            for (var x = 0; x < this.timeline.length; x++) {
                var cell = DayPilot.div(inner, { position: 'absolute', left: x * this.cellWidth + 'px', top: y * this.cellHeight + 'px',
                    width: (this.cellWidth - 1) + 'px', height: (this.cellHeight - 1) + 'px',
                    borderRight: '1px solid ' + this.cellBorderColor, borderBottom: '1px solid ' + this.cellBorderColor,
                    backgroundColor: this.isBusiness(this.timeline[x].start) ? this.cellBusinessBackColor : this.cellNonBusinessBackColor });
                cell.className = 'scheduler_cell';
                line.push(cell);
            }
            this.cells.push(line);
        }
        inner.onmousedown = function(ev) { self.selectStart(ev); };

        this.drawEvents();

        main.scrollLeft = scrollX;
        main.scrollTop = scrollY;
        this.reported = { x: main.scrollLeft, y: main.scrollTop };
        main.onscroll = function() {
            rowInner.style.top = -main.scrollTop + 'px';
            timeInner.style.left = -main.scrollLeft + 'px';
            clearTimeout(self.scrollTimeout);
            self.scrollTimeout = setTimeout(function() { self.scrolled(); }, 200);
        };
        rowInner.style.top = -main.scrollTop + 'px';
        timeInner.style.left = -main.scrollLeft + 'px';
    };

    // The start of the group (cellGroupBy) that a time falls in, and its label.
    proto.group = function(ms) {
        var d = new Date(ms);
        var y = d.getUTCFullYear();
        var m = d.getUTCMonth();
        var day = D.day(ms);
        var dayLabel = d.getUTCDate() + ' ' + this.monthNames[m] + ' ' + y;
        switch (this.cellGroupBy) {
            case 'Minute':
                return { key: ms - ms % 60000, label: D.pad(d.getUTCHours()) + ':' + D.pad(d.getUTCMinutes()) };
            case 'Hour':
                return { key: ms - ms % 3600000, label: D.pad(d.getUTCHours()) + ':00' };
            case 'Day':
                return { key: day, label: dayLabel };
            case 'Week':
                var first = day - ((d.getUTCDay() - this.weekStarts + 7) % 7) * DAY;
                var f = new Date(first);
                return { key: first, label: f.getUTCDate() + ' ' + this.monthNames[f.getUTCMonth()] + ' ' + f.getUTCFullYear() };
            case 'Month':
                return { key: y * 12 + m, label: this.monthNames[m] + ' ' + y };
            case 'Quarter':
                return { key: y * 4 + Math.floor(m / 3), label: 'Q' + (Math.floor(m / 3) + 1) + ' ' + y };
            case 'Year':
                return { key: y, label: '' + y };
            default:
                return { key: 0, label: '' };
        }
    };

    proto.drawTimeHeader = function(parent, font) {
        var h = this.headerHeight;
        var w = this.cellWidth;
        var groups = [];
        for (var i = 0; i < this.timeline.length; i++) {
            var g = this.group(this.timeline[i].start);
            var last = groups[groups.length - 1];
            if (last && last.key === g.key) {
                last.count++;
            }
            else {
                groups.push({ key: g.key, label: g.label, left: i, count: 1 });
            }
        }
        var style = function(left, top, width) {
            return { position: 'absolute', left: left + 'px', top: top + 'px', width: (width - 1) + 'px', height: (h - 1) + 'px',
                backgroundColor: this.colHeaderBackColor, borderRight: '1px solid ' + this.headerSeparatorColor,
                borderBottom: '1px solid ' + this.headerSeparatorColor, overflow: 'hidden', whiteSpace: 'nowrap', textAlign: 'center',
                lineHeight: (h - 1) + 'px', fontFamily: font.fontFamily, fontSize: font.fontSize, color: font.color };
        };
        for (var j = 0; j < groups.length; j++) {
            DayPilot.div(parent, style.call(this, groups[j].left * w, 0, groups[j].count * w), DayPilot.escape(groups[j].label)).className = 'scheduler_timeheadergroup';
        }
        for (var k = 0; k < this.timeline.length; k++) {
            var d = new Date(this.timeline[k].start);
            var label = this.cellDuration >= 1440 ? '' + d.getUTCDate() :
                (d.getUTCMinutes() === 0 ? '' + d.getUTCHours() : d.getUTCHours() + ':' + D.pad(d.getUTCMinutes()));
            DayPilot.div(parent, style.call(this, k * w, h, w), label).className = 'scheduler_timeheadercol';
        }
    };

    proto.drawEvents = function() {
        var self = this;
        if (this.eventDivs) {
            for (var i = 0; i < this.eventDivs.length; i++) {
                this.inner.removeChild(this.eventDivs[i]);
            }
        }
        this.eventDivs = [];
        for (var j = 0; j < this.events.length; j++) {
            var data = this.events[j];
            var row = this.rowIndex(data.Resource);
            if (row < 0) {
                continue;
            }
            var left = this.pos(D.parse(data.Start));
            var right = this.pos(D.parse(data.End));
            if (right <= left) {
                continue;
            }
            var div = DayPilot.div(this.inner, { position: 'absolute', left: left + 'px', top: (row * this.cellHeight + 1) + 'px',
                width: Math.max(right - left - 1, 1) + 'px', height: (this.cellHeight - 3) + 'px', boxSizing: 'border-box',
                border: '1px solid ' + this.eventBorderColor, backgroundColor: data.BackColor || this.eventBackColor,
                overflow: 'hidden', whiteSpace: 'nowrap', fontFamily: this.eventFontFamily, fontSize: this.eventFontSize,
                cursor: data.MoveEnabled && this.eventMoveHandling !== 'Disabled' ? 'move' : 'default' });
            div.className = 'scheduler_event';
            if (data.ToolTip) {
                div.title = data.ToolTip;
            }
            if (this.durationBarVisible) {
                DayPilot.div(div, { height: '3px', backgroundColor: data.DurationBarColor || this.durationBarColor }).className = 'scheduler_event_bar';
            }
            DayPilot.div(div, { paddingLeft: '2px' }, data.InnerHTML !== undefined ? data.InnerHTML : DayPilot.escape(data.Text)).className = 'scheduler_event_inner';
            var handle = null;
            if (data.ResizeEnabled && this.eventResizeHandling !== 'Disabled') {
                handle = DayPilot.div(div, { position: 'absolute', right: '0px', top: '0px', width: '5px', height: '100%', cursor: 'e-resize' });
                handle.className = 'scheduler_event_resize';
            }
            var e = this.eventObject(data, div);
            this.attachEvent(div, handle, e, left, row);
            this.eventDivs.push(div);
            this.afterEventRender(e, div);
        }
    };

    // The object page script gets for an event.
    proto.eventObject = function(data, div) {
        var fields = this.tagFieldList;
        return {
            root: this,
            div: div,
            data: data,
            value: function() { return data.Value; },
            start: function() { return data.Start; },
            end: function() { return data.End; },
            text: function() { return data.Text; },
            resource: function() { return data.Resource; },
            tag: function(field) {
                var i = fields.indexOf(field);
                if (i < 0 || data.Tag === null || data.Tag === undefined) {
                    return null;
                }
                return decodeURIComponent(data.Tag.split('&')[i]);
            }
        };
    };

    function tags(e) {
        var result = {};
        var fields = e.root.tagFieldList;
        for (var i = 0; i < fields.length; i++) {
            result[fields[i]] = e.tag(fields[i]);
        }
        return result;
    }

    function eventJson(e) {
        return { value: e.value(), start: e.start(), end: e.end(), text: e.text(), resource: e.resource(),
            isAllDay: false, tag: tags(e), recurrentMasterId: null };
    }

    function eventValues(e) {
        return [e.value(), e.start(), e.end(), e.text(), e.resource()];
    }

    function tagValues(e) {
        var result = [];
        var fields = e.root.tagFieldList;
        for (var i = 0; i < fields.length; i++) {
            result.push(e.tag(fields[i]));
        }
        return result;
    }

    // Colors: colors[i][j] is row firstVisibleRow + i, cell floor(scrollX / cellWidth) + j.

    proto.applyColors = function(colors, scrollX, scrollY) {
        if (!colors) {
            return;
        }
        var y0 = Math.floor(scrollY / this.cellHeight);
        var x0 = Math.floor(scrollX / this.cellWidth);
        for (var i = 0; i < colors.length; i++) {
            var line = colors[i] || [];
            for (var j = 0; j < line.length; j++) {
                var cell = this.cells[y0 + i] && this.cells[y0 + i][x0 + j];
                if (cell && line[j]) {
                    cell.style.backgroundColor = line[j];
                }
            }
        }
    };

    // Client state and server communication.

    proto.header = function() {
        var sx = Math.round(this.main.scrollLeft);
        var sy = Math.round(this.main.scrollTop);
        var width = this.width - this.rowHeaderWidth;
        var height = this.height - this.headerHeight;
        var t = this.timeline;
        var x0 = Math.floor(sx / this.cellWidth);
        var x1 = Math.min(Math.floor((sx + width) / this.cellWidth), t.length - 1);
        var y0 = Math.floor(sy / this.cellHeight);
        var y1 = Math.min(Math.floor((sy + height) / this.cellHeight), this.rows.length - 1);
        var resources = [];
        for (var y = y0; y <= y1; y++) {
            resources.push(this.rows[y].Value);
        }
        return {
            scrollX: sx,
            scrollY: sy,
            startDate: D.format(this.start),
            rangeStart: D.format(t.length ? t[Math.min(x0, t.length - 1)].start : this.start),
            rangeEnd: D.format(t.length ? t[Math.max(x1, 0)].end : this.start),
            resources: resources,
            clientState: {}
        };
    };

    proto.callBack = function(action, parameters, data) {
        var self = this;
        var msg = { action: action, header: this.header(), parameters: parameters || {}, data: data === undefined ? null : data };
        WebForm_DoCallback(this.uniqueID, 'JSON' + JSON.stringify(msg),
            function(result, context) { self.callBackResult(result, context); }, null,
            function(result, context) { self.callBackFailed('$$$' + result, context); }, true);
    };

    proto.callBackFailed = function(result, context) {
        this.clearShadow();
        this.drawEvents();
        this.callbackError(result, context);
    };

    proto.callBackResult = function(result, context) {
        if (result.indexOf('$$$') === 0) {
            this.callBackFailed(result, context);
            return;
        }
        var r = JSON.parse(result);
        this.clearShadow();
        if (r.VsUpdate) {
            var form = closestForm(DayPilot.$(this.id));
            DayPilot.setFormField(form, this.id + '_vsupdate', r.VsUpdate);
        }
        if (r.UpdateType === 'Full') {
            this.start = D.parse(r.StartDate);
            this.cellDuration = r.CellDuration;
            this.cellGroupBy = r.CellGroupBy;
            this.cellWidth = r.CellWidth;
            this.rows = r.Rows;
            this.days = r.Days;
            this.events = r.Events;
            this.drawAll(r.ScrollX, r.ScrollY);
        }
        else {
            if (r.UpdateType === 'EventsOnly') {
                this.events = r.Events;
            }
            this.drawEvents();
        }
        this.applyColors(r.Colors, r.ScrollX, r.ScrollY);
        this.afterRender(r.CallBackData, true);
    };

    function closestForm(element) {
        while (element && element.tagName !== 'FORM') {
            element = element.parentNode;
        }
        return element || document.forms[0];
    }

    // CODE + values, each encoded, then the six client-state values.
    proto.postBack = function(code, values) {
        var h = this.header();
        var resources = [];
        for (var i = 0; i < h.resources.length; i++) {
            resources.push(encodeURIComponent(h.resources[i]));
        }
        var all = values.concat([h.scrollX, h.scrollY, h.startDate, h.rangeStart, h.rangeEnd, resources.join('&')]);
        var parts = [];
        for (var j = 0; j < all.length; j++) {
            parts.push(encodeURIComponent(all[j] === null || all[j] === undefined ? '' : all[j]));
        }
        __doPostBack(this.uniqueID, code + parts.join('&'));
    };

    proto.scrolled = function() {
        var sx = this.main.scrollLeft;
        var sy = this.main.scrollTop;
        if (sx === this.reported.x && sy === this.reported.y) {
            return;
        }
        this.reported = { x: sx, y: sy };
        this.callBack('Scroll', {});
    };

    // Called by page script.

    proto.commandCallBack = function(command, data) {
        this.callBack('Command', { command: command }, data);
    };

    proto.refreshCallBack = function(start, data) {
        this.callBack('Refresh', { start: start instanceof Date ? D.format(D.fromLocal(start)) : start }, data);
    };

    // Called by the menu.

    proto.eventMenuClickCallBack = function(e, command) {
        this.callBack('EventMenuClick', { e: eventJson(e), command: command });
    };

    proto.eventMenuClickPostBack = function(e, command) {
        this.postBack('MNU:', eventValues(e).concat([command], tagValues(e)));
    };

    // User actions.

    proto.eventClick = function(e) {
        switch (this.eventClickHandling) {
            case 'JavaScript':
                this.eventClickCustom(e);
                break;
            case 'PostBack':
                this.postBack('CLK:', eventValues(e).concat(tagValues(e)));
                break;
            case 'CallBack':
                this.callBack('EventClick', { e: eventJson(e) });
                break;
        }
    };

    proto.eventRightClick = function(e) {
        switch (this.rightClickHandling) {
            case 'ContextMenu':
                var menu = e.data.ContextMenu ? window[e.data.ContextMenu] : this.contextMenu;
                if (menu) {
                    menu.show(e);
                }
                break;
            case 'JavaScript':
                this.rightClickCustom(e);
                break;
            case 'PostBack':
                this.postBack('RCK:', eventValues(e).concat(tagValues(e)));
                break;
            case 'CallBack':
                this.callBack('EventRightClick', { e: eventJson(e) });
                break;
        }
    };

    proto.eventMove = function(e, newStart, newEnd, newResource) {
        switch (this.eventMoveHandling) {
            case 'JavaScript':
                this.clearShadow();
                this.eventMoveCustom(e, newStart, newEnd, newResource, false);
                break;
            case 'PostBack':
                this.postBack('MOV:', eventValues(e).concat([newStart, newEnd, newResource], tagValues(e)));
                break;
            case 'CallBack':
                this.callBack('EventMove', { e: eventJson(e), newStart: newStart, newEnd: newEnd, newResource: newResource });
                break;
        }
    };

    proto.eventResize = function(e, newStart, newEnd) {
        switch (this.eventResizeHandling) {
            case 'JavaScript':
                this.clearShadow();
                this.eventResizeCustom(e, newStart, newEnd);
                break;
            case 'PostBack':
                this.postBack('RES:', eventValues(e).concat([newStart, newEnd], tagValues(e)));
                break;
            case 'CallBack':
                this.callBack('EventResize', { e: eventJson(e), newStart: newStart, newEnd: newEnd });
                break;
        }
    };

    proto.timeRangeSelected = function(start, end, resource) {
        switch (this.timeRangeSelectedHandling) {
            case 'JavaScript':
                this.clearShadow();
                this.timeRangeSelectedCustom(start, end, resource);
                break;
            case 'PostBack':
                this.postBack('FRE:', [start, end, resource]);
                break;
            case 'CallBack':
                this.callBack('TimeRangeSelected', { start: start, end: end, resource: resource });
                break;
        }
    };

    // Mouse: click, right click, move and resize of events, selection of cells. Positions snap to
    // cells.

    proto.point = function(ev) {
        var r = this.inner.getBoundingClientRect();
        var x = Math.min(Math.max(ev.clientX - r.left, 0), this.timeline.length * this.cellWidth - 1);
        var y = Math.min(Math.max(ev.clientY - r.top, 0), this.rows.length * this.cellHeight - 1);
        return { x: x, y: y, cell: Math.floor(x / this.cellWidth), row: Math.floor(y / this.cellHeight) };
    };

    proto.attachEvent = function(div, handle, e, left, row) {
        var self = this;
        var data = e.data;
        div.onmousedown = function(ev) {
            if (ev.button !== 0) {
                return;
            }
            ev.stopPropagation();
            ev.preventDefault();
            var p = self.point(ev);
            var resizing = handle && (ev.target === handle);
            self.drag = { e: e, div: div, x: ev.clientX, y: ev.clientY, moved: false, row: row, left: left,
                startCell: Math.floor(left / self.cellWidth), offset: p.cell - Math.floor(left / self.cellWidth),
                type: resizing ? 'resize' : (data.MoveEnabled && self.eventMoveHandling !== 'Disabled' ? 'move' : 'click') };
        };
        div.oncontextmenu = function(ev) {
            if (!data.RightClickEnabled || self.rightClickHandling === 'Disabled') {
                return true;
            }
            ev.preventDefault();
            self.eventRightClick(e);
            return false;
        };
    };

    proto.selectStart = function(ev) {
        if (ev.button !== 0 || this.timeRangeSelectedHandling === 'Disabled') {
            return;
        }
        ev.preventDefault();
        var p = this.point(ev);
        this.drag = { type: 'select', row: p.row, startCell: p.cell, endCell: p.cell, moved: true };
        this.showShadow(p.cell * this.cellWidth, p.row, this.cellWidth);
    };

    proto.showShadow = function(left, row, width) {
        if (!this.shadow) {
            this.shadow = DayPilot.div(this.inner, { position: 'absolute', backgroundColor: '#aaaaaa', opacity: '0.5',
                boxSizing: 'border-box', border: '1px dashed #333333', pointerEvents: 'none' });
            this.shadow.className = 'scheduler_shadow';
        }
        var s = this.shadow.style;
        s.left = left + 'px';
        s.top = row * this.cellHeight + 'px';
        s.width = Math.max(width, 1) + 'px';
        s.height = this.cellHeight + 'px';
    };

    proto.clearShadow = function() {
        if (this.shadow && this.shadow.parentNode) {
            this.shadow.parentNode.removeChild(this.shadow);
        }
        this.shadow = null;
    };

    proto.dragMove = function(ev) {
        var d = this.drag;
        if (!d) {
            return;
        }
        if (!d.moved && Math.abs(ev.clientX - d.x) + Math.abs(ev.clientY - d.y) < 3) {
            return;
        }
        d.moved = true;
        var p = this.point(ev);
        var last = this.timeline.length - 1;
        var width = parseFloat(d.div ? d.div.style.width : 0);
        switch (d.type) {
            case 'move':
                d.target = Math.min(Math.max(p.cell - d.offset, 0), last);
                d.targetRow = p.row;
                this.showShadow(d.target * this.cellWidth, p.row, width);
                break;
            case 'resize':
                d.target = Math.max(p.cell, d.startCell);
                this.showShadow(d.left, d.row, (d.target + 1) * this.cellWidth - d.left);
                break;
            case 'select':
                d.endCell = p.cell;
                var from = Math.min(d.startCell, d.endCell);
                this.showShadow(from * this.cellWidth, d.row, (Math.abs(d.endCell - d.startCell) + 1) * this.cellWidth);
                break;
        }
    };

    proto.dragEnd = function(ev) {
        var d = this.drag;
        if (!d) {
            return;
        }
        this.drag = null;
        var t = this.timeline;
        var e = d.e;
        if (d.type === 'select') {
            var from = Math.min(d.startCell, d.endCell);
            var to = Math.max(d.startCell, d.endCell);
            this.timeRangeSelected(D.format(t[from].start), D.format(t[to].end), this.rows[d.row].Value);
            return;
        }
        if (!d.moved || d.target === undefined) {
            this.clearShadow();
            if (e.data.ClickEnabled && this.eventClickHandling !== 'Disabled') {
                this.eventClick(e);
            }
            return;
        }
        var start = D.parse(e.start());
        var end = D.parse(e.end());
        if (d.type === 'move') {
            var newStart = t[d.target].start;
            this.eventMove(e, D.format(newStart), D.format(newStart + (end - start)), this.rows[d.targetRow].Value);
        }
        else {
            this.eventResize(e, e.start(), D.format(t[d.target].end));
        }
    };

})();

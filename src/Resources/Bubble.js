/*
 * Bubble.js: the client side of DayPilotBubble. The server's scripts create new DayPilot.Bubble()
 * and set what JsConfig writes. showEvent(e), showResource(row), showCell(start, end, resource)
 * and showTime(start, end) wait showAfter ms, ask the server for the HTML (a callback) and show
 * it at the element (EventTop) or at the mouse (Mouse); the bubble hides hideAfter ms after the
 * mouse leaves the element and the bubble.
 */
(function() {

    var mouse = { x: 0, y: 0 };
    var target = null;

    document.addEventListener('mousemove', function(ev) {
        mouse = DayPilot.mouse(ev);
    }, true);
    document.addEventListener('mouseover', function(ev) {
        mouse = DayPilot.mouse(ev);
        target = ev.target;
    }, true);

    DayPilot.Bubble = function() {
        this.showAfter = 500;
        this.hideAfter = 500;
        this.position = 'EventTop';
        this.zIndex = 10;
    };

    var proto = DayPilot.Bubble.prototype;

    // e: the scheduler's event object.
    proto.showEvent = function(e) {
        var tag = {};
        var fields = e.root ? e.root.tagFieldList : [];
        for (var i = 0; i < fields.length; i++) {
            tag[fields[i]] = e.tag(fields[i]);
        }
        this.show({ type: 'Event', value: e.value(), start: e.start(), end: e.end(), text: e.text(), resource: e.resource(), tag: tag }, e.div);
    };

    // row: {value, name}.
    proto.showResource = function(row) {
        this.show({ type: 'Resource', value: row.value, name: row.name });
    };

    proto.showCell = function(start, end, resource) {
        this.show({ type: 'Cell', start: start, end: end, resource: resource });
    };

    proto.showTime = function(start, end) {
        this.show({ type: 'Time', start: start, end: end });
    };

    // Waits showAfter ms over the element, then asks the server.
    proto.show = function(msg, element) {
        var self = this;
        element = element || target;
        this.cancel();
        if (this.active && this.source === element) {
            return;
        }
        this.hide();
        this.active = true;
        this.source = element;
        if (element) {
            element.addEventListener('mouseleave', function leave() {
                element.removeEventListener('mouseleave', leave);
                self.hideLater();
            });
        }
        this.showTimeout = setTimeout(function() {
            if (self.showLoadingLabel && !self.animated) {
                self.open(DayPilot.escape(self.loadingText));
            }
            var request = self.request = {};
            WebForm_DoCallback(self.uniqueID, JSON.stringify(msg),
                function(result) {
                    if (self.request === request) {
                        self.open(result);
                    }
                },
                null,
                function(result) {
                    if (self.request === request) {
                        self.error = result;
                        self.hide();
                    }
                }, true);
        }, parseInt(this.showAfter, 10));
    };

    proto.open = function(html) {
        var self = this;
        if (!this.div) {
            var div = DayPilot.div(document.body, { position: 'absolute', zIndex: this.zIndex, width: this.width || '',
                backgroundColor: this.backgroundColor, border: this.border || 'none', padding: '4px',
                fontFamily: 'Tahoma, sans-serif', fontSize: '8pt', boxSizing: 'border-box',
                borderRadius: this.corners === 'Rounded' ? '6px' : '0px',
                boxShadow: this.useShadow ? '2px 2px 5px rgba(0, 0, 0, 0.4)' : 'none' });
            div.className = (this.theme || 'bubble_default') + '_main';
            div.onmouseenter = function() { self.cancel(); };
            div.onmouseleave = function() { self.hideLater(); };
            if (this.animated) {
                div.style.opacity = '0';
                div.style.transition = 'opacity ' + (this.animation === 'slow' ? '400ms' : '150ms');
                setTimeout(function() { div.style.opacity = '1'; }, 0);
            }
            this.div = div;
            this.place();
        }
        this.div.innerHTML = html;
        this.place();
    };

    // EventTop: above the element when there is room, else below it. Mouse: at the mouse.
    proto.place = function() {
        var s = this.div.style;
        if (this.position === 'Mouse' || !this.source) {
            s.left = (this.at ? this.at.x : mouse.x) + 'px';
            s.top = (this.at ? this.at.y : mouse.y) + 12 + 'px';
            this.at = this.at || { x: mouse.x, y: mouse.y };
            return;
        }
        var a = DayPilot.abs(this.source);
        var height = this.div.offsetHeight;
        s.left = a.x + 'px';
        s.top = (a.y - height - 2 >= window.pageYOffset ? a.y - height - 2 : a.y + a.h + 2) + 'px';
    };

    proto.cancel = function() {
        clearTimeout(this.hideTimeout);
    };

    proto.hideLater = function() {
        var self = this;
        clearTimeout(this.showTimeout);
        this.cancel();
        this.hideTimeout = setTimeout(function() { self.hide(); }, parseInt(this.hideAfter, 10));
    };

    proto.hide = function() {
        clearTimeout(this.showTimeout);
        this.active = false;
        this.request = null;
        this.at = null;
        if (this.div && this.div.parentNode) {
            this.div.parentNode.removeChild(this.div);
        }
        this.div = null;
    };

})();

/*
 * Menu.js: the client side of DayPilotMenu. The server's scripts create new DayPilot.Menu() and
 * set items, menuTitle, showMenuTitle, theme, zIndex, useShadow and hideOnMouseOut. show(e) opens
 * the menu at the mouse; an item runs its js(e) (Action JavaScript) or sends EventMenuClick
 * through the scheduler (e.root) by CallBack or PostBack.
 */
(function() {

    var mouse = { x: 0, y: 0 };
    var open = null;

    // The mouse position of the last press, so show() can open at it.
    document.addEventListener('mousedown', function(ev) {
        mouse = DayPilot.mouse(ev);
        if (open && !open.div.contains(ev.target)) {
            open.hide();
        }
    }, true);
    document.addEventListener('contextmenu', function(ev) {
        mouse = DayPilot.mouse(ev);
    }, true);

    DayPilot.Menu = function() {
        this.items = [];
        this.menuTitle = null;
        this.showMenuTitle = false;
        this.theme = null;
        this.zIndex = 10;
        this.useShadow = true;
        this.hideOnMouseOut = false;
    };

    DayPilot.Menu.prototype.show = function(e) {
        var self = this;
        if (open) {
            open.hide();
        }
        var prefix = this.theme || 'menu_default';
        var div = DayPilot.div(document.body, { position: 'absolute', left: mouse.x + 'px', top: mouse.y + 'px',
            zIndex: this.zIndex, backgroundColor: '#ffffff', border: '1px solid #999999', padding: '2px 0px',
            fontFamily: 'Tahoma, sans-serif', fontSize: '8pt', minWidth: '120px', cursor: 'default',
            boxShadow: this.useShadow ? '2px 2px 4px rgba(0, 0, 0, 0.4)' : 'none' });
        div.className = prefix + '_main';
        if (this.showMenuTitle) {
            DayPilot.div(div, { padding: '2px 6px', fontWeight: 'bold', borderBottom: '1px solid #cccccc' },
                DayPilot.escape(this.menuTitle)).className = prefix + '_title';
        }
        for (var i = 0; i < this.items.length; i++) {
            this.item(div, this.items[i], e, prefix);
        }
        if (this.hideOnMouseOut) {
            div.onmouseleave = function() { self.hide(); };
        }
        div.oncontextmenu = function() { return false; };
        this.div = div;
        open = this;
    };

    DayPilot.Menu.prototype.item = function(parent, item, e, prefix) {
        var self = this;
        var div = DayPilot.div(parent, { padding: '3px 6px', whiteSpace: 'nowrap' }, DayPilot.escape(item.text));
        div.className = prefix + '_item';
        div.onmouseover = function() { div.style.backgroundColor = '#dde6f4'; };
        div.onmouseout = function() { div.style.backgroundColor = ''; };
        div.onclick = function() {
            self.hide();
            switch (item.action) {
                case 'CallBack':
                    e.root.eventMenuClickCallBack(e, item.command);
                    break;
                case 'PostBack':
                    e.root.eventMenuClickPostBack(e, item.command);
                    break;
                default:
                    item.js(e);
                    break;
            }
        };
    };

    DayPilot.Menu.prototype.hide = function() {
        if (this.div && this.div.parentNode) {
            this.div.parentNode.removeChild(this.div);
        }
        this.div = null;
        if (open === this) {
            open = null;
        }
    };

})();

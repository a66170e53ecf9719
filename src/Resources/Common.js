/*
 * Common.js: the DayPilot namespace and the helpers the other scripts share. Loading it again
 * keeps what is already defined.
 */
var DayPilot = window.DayPilot || {};
window.DayPilot = DayPilot;

(function() {

    DayPilot.$ = function(id) {
        return document.getElementById(id);
    };

    // Creates an element with the given style, optionally inside a parent.
    DayPilot.div = function(parent, style, html) {
        var div = document.createElement('div');
        for (var name in style) {
            div.style[name] = style[name];
        }
        if (html !== undefined && html !== null) {
            div.innerHTML = html;
        }
        if (parent) {
            parent.appendChild(div);
        }
        return div;
    };

    DayPilot.escape = function(text) {
        return String(text === null || text === undefined ? '' : text)
            .replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
    };

    // The mouse position in page coordinates.
    DayPilot.mouse = function(ev) {
        return { x: ev.pageX, y: ev.pageY };
    };

    // An element's position and size in page coordinates.
    DayPilot.abs = function(element) {
        var r = element.getBoundingClientRect();
        return { x: r.left + window.pageXOffset, y: r.top + window.pageYOffset, w: r.width, h: r.height };
    };

    function pad(n) {
        return n < 10 ? '0' + n : '' + n;
    }

    /*
     * Dates travel as 'yyyy-MM-ddTHH:mm:ss' (local time, no zone). Inside the scripts a date is
     * the number of milliseconds whose UTC reading is that wall-clock time, so adding minutes
     * moves the wall clock as the server's DateTime does.
     */
    DayPilot.Date = {
        parse: function(text) {
            var m = /^(\d{4})-(\d{2})-(\d{2})T(\d{2}):(\d{2}):(\d{2})/.exec(text);
            return Date.UTC(+m[1], +m[2] - 1, +m[3], +m[4], +m[5], +m[6]);
        },
        format: function(ms) {
            var d = new Date(ms);
            return d.getUTCFullYear() + '-' + pad(d.getUTCMonth() + 1) + '-' + pad(d.getUTCDate()) + 'T' +
                pad(d.getUTCHours()) + ':' + pad(d.getUTCMinutes()) + ':' + pad(d.getUTCSeconds());
        },
        // A JavaScript Date (local time) as a wall-clock number.
        fromLocal: function(date) {
            return Date.UTC(date.getFullYear(), date.getMonth(), date.getDate(), date.getHours(), date.getMinutes(), date.getSeconds());
        },
        // The date of a wall-clock number, at midnight.
        day: function(ms) {
            return ms - (((ms % 86400000) + 86400000) % 86400000);
        },
        pad: pad
    };

    // Writes a named hidden field into the form, so the next postbacks and callbacks carry it.
    DayPilot.setFormField = function(form, name, value) {
        var field = form.elements[name];
        if (!field) {
            field = document.createElement('input');
            field.type = 'hidden';
            field.name = name;
            field.id = name;
            form.appendChild(field);
        }
        field.value = value;
        // Callbacks post the fields WebForm_InitCallback collected: collect them again.
        if (typeof WebForm_InitCallback === 'function') {
            window.__theFormPostData = '';
            window.__theFormPostCollection = [];
            WebForm_InitCallback();
        }
    };

})();

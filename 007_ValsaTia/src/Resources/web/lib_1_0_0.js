/* the bridge to the app: window.VBAIDE.sendMessage receives, post sends through external.receiveMessage */
(function () {
    var handlers = {}, replies = {}, queue = [], seq = 0, isReady = false;
    var ide = window.VBAIDE = {
        VM: { INIT: 10, IDE_CLOSE: 11, MOVE_APP: 12, INSERT_MODULE: 13, RUN_MACRO: 14, GET_MACROS: 15, CHECK_PASSWORD: 16,
              HAS_PROJECT_PASSWORD: 17, CHECK_PROCEDURE_NAME: 18, UPDATE_MODULE: 19, ACTIVATEITEM: 20, CHANGE_CONTENTS: 21,
              SHOW_HIGHLIGHTIEM: 22, SET_PROJECT_PROCEDURE: 23, SET_LIBRARIES: 100, GET_COPYRIGHT: 102, GET_MODULE_CONTENT: 103,
              GET_CLIPBOARD_CONTENT: 104, GET_PROPERTY: 105, HELP: 106, SHOW_MESSAGEBOX: 109, CHANGE_EXPLORER_FOCUS_NODE: 110 },
        state: { config: {}, resource: {}, appinfo: {}, locale: {}, project: null, module: null },
        commands: {},
        sendMessage: function (msg) {
            if (!msg)
                return;
            if (!isReady)
                return queue.push(msg);
            var reply = msg.pos && replies[msg.pos];
            if (reply) {
                delete replies[msg.pos];
                reply(msg.datas);
            } else
                ide.emit(msg.id, msg.datas);
        },
        ready: function () {
            isReady = true;
            queue.splice(0).forEach(ide.sendMessage);
        },
        on: function (id, handler) {
            (handlers[id] = handlers[id] || []).push(handler);
        },
        emit: function (id, datas) {
            (handlers[id] || []).forEach(function (handler) { handler(datas); });
        },
        post: function (id, args, reply) {
            var msg = { id: id, args: (args || []).map(String) };
            if (reply) {
                msg.pos = ++seq;
                replies[msg.pos] = reply;
            }
            external.receiveMessage(JSON.stringify(msg));
        },
        command: function (name) {
            if (ide.commands[name])
                ide.commands[name]();
        },
        t: function (key) {
            var item = ide.state.locale[key];
            return item ? item.text : key;
        },
        el: function (tag, className, text) {
            var e = document.createElement(tag);
            if (className)
                e.className = className;
            if (text !== undefined)
                e.textContent = text;
            return e;
        },
        $: function (id) {
            return document.getElementById(id);
        },
        dialog: function (title, body, onOk) {
            var box = ide.el('div', 'dialog'), ok = ide.el('button', null, 'OK'), cancel = ide.el('button', null, 'Cancel');
            box.appendChild(ide.el('div', null, title));
            box.appendChild(body);
            box.appendChild(ok);
            box.appendChild(cancel);
            ok.onclick = function () { document.body.removeChild(box); onOk(); };
            cancel.onclick = function () { document.body.removeChild(box); };
            document.body.appendChild(box);
            return box;
        },
        ask: function (title, onText) {
            var input = ide.el('input');
            ide.dialog(title, input, function () { onText(input.value); });
            input.focus();
        }
    };
})();

/* procedure list of the open module; picking one moves the caret to it */
window.vbaideChunk(2, function (ide) {
    var list = ide.$('procedures'), code = ide.$('code');
    ide.on('procedures', function (funcs) {
        list.textContent = '';
        (funcs || []).forEach(function (func) {
            list.appendChild(ide.el('option', null, func.name));
        });
    });
    ide.on(ide.VM.SET_PROJECT_PROCEDURE, function (datas) {
        if (datas.id === ide.state.project + ':' + ide.state.module)
            ide.emit('procedures', datas.funcs);
    });
    list.onchange = function () {
        var match = new RegExp('^.*\\b(Sub|Function|Property \\w+)\\s+' + list.value + '\\b', 'im').exec(code.value);
        if (match) {
            code.focus();
            code.setSelectionRange(match.index, match.index);
        }
    };
});

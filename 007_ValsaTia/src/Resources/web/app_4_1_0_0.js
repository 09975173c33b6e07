/* highlight "project:module:line": open the module and select the line */
window.vbaideChunk(4, function (ide) {
    var code = ide.$('code');
    ide.on(ide.VM.SHOW_HIGHLIGHTIEM, function (info) {
        var parts = info.split(':');
        ide.open(parts[0], parts[1], Number(parts[2]));
    });
    ide.on('opened', function (item) {
        if (!item.line)
            return;
        var lines = code.value.split('\n'), start = lines.slice(0, item.line - 1).join('\n').length + (item.line > 1 ? 1 : 0);
        code.focus();
        code.setSelectionRange(start, start + (lines[item.line - 1] || '').length);
    });
});

/* paste the clipboard's text at the caret */
window.vbaideChunk(14, function (ide) {
    var code = ide.$('code');
    ide.commands.paste = function () {
        ide.post(ide.VM.GET_CLIPBOARD_CONTENT, [], function (text) {
            code.setRangeText(text, code.selectionStart, code.selectionEnd, 'end');
            ide.changed();
        });
    };
});

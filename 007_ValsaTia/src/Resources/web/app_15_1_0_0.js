/* message boxes are the app's: text and MessageBox type (48 warning, 64 information) */
window.vbaideChunk(15, function (ide) {
    ide.alert = function (text, type) {
        ide.post(ide.VM.SHOW_MESSAGEBOX, [text, type || 0]);
    };
});

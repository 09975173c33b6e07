/* close, back to the app, help; when the app closes the window the page saves the edit and answers close */
window.vbaideChunk(8, function (ide) {
    ide.commands.close = function () {
        ide.flush();
        ide.post(ide.VM.IDE_CLOSE);
    };
    ide.commands.showApp = function () { ide.post(ide.VM.MOVE_APP); };
    ide.commands.help = function () { ide.post(ide.VM.HELP); };
    ide.on(ide.VM.IDE_CLOSE, ide.commands.close);
});

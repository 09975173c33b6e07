/* about: the app's copyright */
window.vbaideChunk(16, function (ide) {
    ide.commands.about = function () {
        ide.post(ide.VM.GET_COPYRIGHT, [], function (copyright) {
            ide.alert(ide.t('ID_VBAIDE') + '\n' + copyright, 64);
        });
    };
});

/* the app changed a module ("project:module"): reload it if open; the app selected an item: open it */
window.vbaideChunk(3, function (ide) {
    ide.on(ide.VM.UPDATE_MODULE, function (item) {
        if (item === ide.state.project + ':' + ide.state.module)
            ide.open(ide.state.project, ide.state.module);
    });
    ide.on(ide.VM.ACTIVATEITEM, function (item) {
        var parts = item.split(':');
        ide.open(parts[0], parts[1]);
    });
});

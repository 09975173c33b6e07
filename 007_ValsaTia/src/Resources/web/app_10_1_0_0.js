/* insert a module (1) or class module (2) into the active project; the app highlights the new one */
window.vbaideChunk(10, function (ide) {
    function insert(type) {
        if (ide.state.project)
            ide.post(ide.VM.INSERT_MODULE, [ide.state.project, type]);
    }
    ide.commands.insertModule = function () { insert(1); };
    ide.commands.insertClass = function () { insert(2); };
});

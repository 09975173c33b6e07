/* code editor: opens a module's source and tells the app of each edit, a moment after typing stops */
window.vbaideChunk(1, function (ide) {
    var code = ide.$('code'), timer = null;
    ide.open = function (project, module, line) {
        ide.unlock(project, function () {
            ide.flush();
            ide.post(ide.VM.GET_MODULE_CONTENT, [project, module], function (source) {
                ide.state.project = project;
                ide.state.module = module;
                code.value = source.code || '';
                ide.emit('procedures', source.funcs);
                ide.emit('opened', { project: project, module: module, line: line });
            });
        });
    };
    ide.changed = function () {
        clearTimeout(timer);
        timer = setTimeout(ide.flush, 500);
    };
    ide.flush = function () {
        if (timer === null)
            return;
        clearTimeout(timer);
        timer = null;
        ide.post(ide.VM.CHANGE_CONTENTS, [ide.state.project, ide.state.module, code.value]);
    };
    code.oninput = ide.changed;
});

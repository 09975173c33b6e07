/* reference libraries the app pushes, and the status bar */
window.vbaideChunk(17, function (ide) {
    ide.on(ide.VM.SET_LIBRARIES, function (libraries) {
        var box = ide.$('libraries');
        box.textContent = '';
        (libraries || []).forEach(function (item) {
            var line = ide.el('div', 'node', item.text || item.name || String(item));
            line.title = item.description || item.helpstring || '';
            box.appendChild(line);
        });
    });
    ide.on('appinfo', function () {
        ide.$('statusbar').textContent = (ide.state.appinfo.appName || '') + ' ' + (ide.state.appinfo.appVersion || '');
    });
    ide.on('opened', function (item) {
        ide.$('statusbar').textContent = item.project + ' - ' + item.module;
    });
});

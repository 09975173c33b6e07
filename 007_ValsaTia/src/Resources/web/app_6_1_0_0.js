/* toolbar from config.toolbar: [{ id, command, image }], glyphs from resource.images */
window.vbaideChunk(6, function (ide) {
    ide.on('config', function () {
        var bar = ide.$('toolbar');
        bar.textContent = '';
        (ide.state.config.toolbar || []).forEach(function (tool) {
            var button = ide.el('button', null, ide.state.resource.images[tool.image] || ide.t(tool.id));
            button.title = ide.t(tool.id);
            button.onclick = function () { ide.command(tool.command); };
            bar.appendChild(button);
        });
    });
});

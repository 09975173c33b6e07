/* menu bar from config.menus.window: [{ id, command }] */
window.vbaideChunk(5, function (ide) {
    ide.on('config', function () {
        var bar = ide.$('menubar');
        bar.textContent = '';
        (ide.state.config.menus.window || []).forEach(function (menu) {
            var button = ide.el('button', null, ide.t(menu.id));
            button.onclick = function () { ide.command(menu.command); };
            bar.appendChild(button);
        });
    });
});

/* keyboard shortcuts from resource.shortcuts: { "Ctrl+Shift+Key": command } */
window.vbaideChunk(7, function (ide) {
    document.addEventListener('keydown', function (e) {
        var key = (e.ctrlKey ? 'Ctrl+' : '') + (e.shiftKey ? 'Shift+' : '') + (e.altKey ? 'Alt+' : '') + e.key.toUpperCase();
        var command = (ide.state.resource.shortcuts || {})[key];
        if (command) {
            e.preventDefault();
            ide.command(command);
        }
    });
});

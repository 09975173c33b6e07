/* add a procedure: the app checks the name first */
window.vbaideChunk(13, function (ide) {
    var code = ide.$('code');
    ide.commands.addProcedure = function () {
        if (!ide.state.module)
            return;
        ide.ask(ide.t('ID_ADD_PROCEDURE'), function (name) {
            ide.post(ide.VM.CHECK_PROCEDURE_NAME, [name], function (isValid) {
                if (!isValid)
                    return ide.alert(ide.t('ID_INVALID_NAME'), 48);
                code.value += '\r\nSub ' + name + '()\r\n\r\nEnd Sub\r\n';
                ide.changed();
            });
        });
    };
});

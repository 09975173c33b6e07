/* macro dialog: the app's macro list; run the chosen one */
window.vbaideChunk(9, function (ide) {
    ide.commands.macros = function () {
        ide.post(ide.VM.GET_MACROS, [], function (datas) {
            var list = ide.el('select'), macros = datas.macroList || [];
            list.size = 8;
            macros.forEach(function (item, index) {
                var option = ide.el('option', null, item.book + '!' + item.module + '.' + item.macro);
                option.value = index;
                list.appendChild(option);
            });
            ide.dialog(ide.t('ID_MACROS'), list, function () {
                var item = macros[list.value];
                if (item) {
                    ide.flush();
                    ide.post(ide.VM.RUN_MACRO, [item.book, item.macro, item.module]);
                }
            });
        });
    };
});

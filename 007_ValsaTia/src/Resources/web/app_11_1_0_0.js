/* properties of the open module */
window.vbaideChunk(11, function (ide) {
    ide.on('opened', function (item) {
        ide.post(ide.VM.GET_PROPERTY, [item.project, item.module], function (property) {
            var box = ide.$('properties'), table = ide.el('table'), items = property.properties || {};
            box.textContent = '';
            box.appendChild(ide.el('div', null, property.name + ' (' + property.className + ')'));
            Object.keys(items).forEach(function (name) {
                var row = ide.el('tr'), value = items[name] && items[name].value;
                row.appendChild(ide.el('td', null, name));
                row.appendChild(ide.el('td', null, value === undefined || value === null ? '' : String(value)));
                table.appendChild(row);
            });
            box.appendChild(table);
        });
    });
});

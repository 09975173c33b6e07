/* project explorer: the projects of appinfo.nodes, their modules grouped by appinfo.folderName */
window.vbaideChunk(0, function (ide) {
    ide.selectProject = function (project) {
        ide.unlock(project, function () { ide.post(ide.VM.CHANGE_EXPLORER_FOCUS_NODE, [project]); });
    };
    ide.on('appinfo', function () {
        var info = ide.state.appinfo || {}, root = ide.$('explorer');
        root.textContent = '';
        (info.nodes || []).forEach(function (project) {
            var item = ide.el('div', 'node', project.name);
            item.onclick = function () { ide.selectProject(project.name); };
            root.appendChild(item);
            (info.folderName || []).forEach(function (folderName, folder) {
                var group = ide.el('div', 'folder', folderName);
                (project.nodes || []).forEach(function (node) {
                    if (node.folder !== folder)
                        return;
                    var leaf = ide.el('div', 'node', node.name);
                    leaf.dataset.item = project.name + ':' + node.name;
                    leaf.onclick = function () { ide.open(project.name, node.name); };
                    group.appendChild(leaf);
                });
                if (group.children.length)
                    root.appendChild(group);
            });
        });
    });
    ide.on('opened', function (item) {
        [].forEach.call(ide.$('explorer').querySelectorAll('.node'), function (node) {
            node.classList.toggle('active', node.dataset.item === item.project + ':' + item.module);
        });
    });
});

/* the app: takes the init data (config, resource, appinfo, locale) and lets the chunks build the editor from it */
(function (ide) {
    ide.on(ide.VM.INIT, function (datas) {
        if (datas.config) {
            ide.state.config = datas.config;
            ide.state.resource = datas.resource;
            for (var key in datas)
                if (key.indexOf('locale/') === 0)
                    ide.state.locale = datas[key];
            document.title = ide.t('ID_VBAIDE');
            for (var name in datas.config.theme)
                document.documentElement.style.setProperty('--' + name, datas.config.theme[name]);
            ide.$('code').style.tabSize = datas.config.setting.tabSize;
            ide.$('code').style.fontSize = datas.config.setting.fontSize + 'px';
            ide.emit('config');
        }
        ide.state.appinfo = datas.appinfo;
        ide.emit('appinfo');
    });
    window.vbaideLoadChunks(18);
})(window.VBAIDE);

/* a project with a password opens once its password is given */
window.vbaideChunk(12, function (ide) {
    var unlocked = {};
    ide.unlock = function (project, done) {
        if (unlocked[project])
            return done();
        ide.post(ide.VM.HAS_PROJECT_PASSWORD, [project], function (hasPassword) {
            if (!hasPassword) {
                unlocked[project] = true;
                return done();
            }
            ide.ask(ide.t('ID_PASSWORD'), function (password) {
                ide.post(ide.VM.CHECK_PASSWORD, [project, password], function (isRight) {
                    if (isRight) {
                        unlocked[project] = true;
                        done();
                    } else
                        ide.alert(ide.t('ID_WRONG_PASSWORD'), 48);
                });
            });
        });
    };
});

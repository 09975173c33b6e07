/* loads the app's chunks (app.N-1.0.0.js) in order; each registers itself through vbaideChunk */
(function () {
    var count = 0, expected = 0;
    window.vbaideChunk = function (id, factory) {
        factory(window.VBAIDE);
        if (++count === expected)
            window.VBAIDE.ready();
    };
    window.vbaideLoadChunks = function (n) {
        expected = n;
        for (var i = 0; i < n; i++) {
            var script = document.createElement('script');
            script.src = '/static/js/app.' + i + '-1.0.0.js';
            script.async = false;
            document.body.appendChild(script);
        }
    };
})();

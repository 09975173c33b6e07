/*
 * Lazily created singleton with an empty dispose pattern, so disposing frees nothing.
 */
using System;
using System.Runtime.ExceptionServices;

namespace HwpAppModule {
public class HwpScriptHostCli : IDisposable {
    /// <summary>
    /// Creates the object on the first read and returns that same object afterwards, since nothing
    /// resets s_Instance, not even Dispose.
    /// </summary>
    public static HwpScriptHostCli Instance {
        get {
            if (s_Instance == null) {
                s_Instance = new HwpScriptHostCli();
            }
            return s_Instance;
        }
    }
    
    private HwpScriptHostCli() {
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) {
    }
    
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    private static HwpScriptHostCli s_Instance = null;
    
    ~HwpScriptHostCli() {
        Dispose(false);
    }
}
}

/*
 * Links managed site objects to the native app instance and exposes app-level calls. The
 * constructor fetches the native app and turns six managed site interfaces into native pointers
 * through SiteCreator. It hands the framework site to the app and reserves a zeroed 12-byte
 * clipboard list. InitInstance passes the five resource sites to the app, and ExitInstance tears
 * down the native side. IsValidNativeInstance reports whether m_Native is still set.
 */
using System;
using TalretecOfficeUtil;
using TalretecOfficeModule;
using Talretec.Shape;
using Talretec.Shape.Chart;
using Talretec.Shape.Diagram;
using ATL;

namespace HwordAppModule
{
    public partial class HwordAppProxy : IDisposable
    {
        static public object mLock = new object();

        /// <summary>
        /// InitInstance on failure and ExitInstance reset this to null; after that
        /// IsValidNativeInstance returns false and ReleaseSDSManager does nothing.
        /// </summary>
        unsafe private CHwordApp* m_Native;

        IHwordAppSiteProxy m_Site;

        unsafe HwordAppSiteProxy* m_NativeSite;
        unsafe IOfficeFrameworkSite* m_OfficeFrameworkSite;
        unsafe IShapeEngineResSite* m_ShapeEngineResSite;
        unsafe Talretec.Shape.UI.IUIEngineResSite* m_UiEngineResSite;
        unsafe Talretec.Shape.Editor.IEditorResSite* m_EditorResSite;
        unsafe IChartResSite* m_ChartResSite;
        unsafe IDiagramEngineResSite* m_DiagramResSite;

        unsafe std.ClipboardDataList* m_ClipboardSites;

	    unsafe public HwordAppProxy(IOfficeFrameworkSiteCli OfficeFrameworkSite,
            IShapeEngineResSiteCli shapeEngineResSite,
            IUIEngineResSiteCli uiEngineResSite,
            IEditorResSiteCli editorResSite,
            IChartResSiteCli chartResSite,
            IDiagramEngineResSiteCli diagramSite)
	    {
		    m_Native = Module1.HwordGetApp();
		    IntPtr x = SiteCreator.CreateOfficeFrameworkSite(OfficeFrameworkSite);
		    m_OfficeFrameworkSite = (IOfficeFrameworkSite*)x.ToPointer();
		    IntPtr ch = SiteCreator.CreateShapeEngineResSite(shapeEngineResSite);
		    m_ShapeEngineResSite = (IShapeEngineResSite*)ch.ToPointer();
		    IntPtr by = SiteCreator.CreateUIEngineResSite(uiEngineResSite);
		    m_UiEngineResSite = (Talretec.Shape.UI.IUIEngineResSite*)by.ToPointer();
		    IntPtr z= SiteCreator.CreateEditorResSite(editorResSite);
		    m_EditorResSite = (Talretec.Shape.Editor.IEditorResSite*)z.ToPointer();
		    IntPtr y = SiteCreator.CreateChartResSite(chartResSite);
		    m_ChartResSite = (IChartResSite*)y.ToPointer();
		    IntPtr dia = SiteCreator.CreateDiagramEngineResSite(diagramSite);
		    m_DiagramResSite = (IDiagramEngineResSite*)dia.ToPointer();
		    Module1.SetFrameworkSite(m_Native, m_OfficeFrameworkSite);
		    // The raw 12-byte block is not constructed, so the ints at offsets 0, 4 and 8 are
		    // zeroed by hand. A null allocation just leaves the field null.
		    std.ClipboardDataList* ast = (std.ClipboardDataList*)Module1.AllocateNativeMemory(12u);
		    try
		    {
			    if(null != ast)
			    {
				    *(int*)ast = 0;
				    *(int*)((byte*)ast + 4) = 0;
				    *(int*)((byte*)ast + 8) = 0;
				    m_ClipboardSites = ast;
			    }
			    else
			    {
				    m_ClipboardSites = null;
			    }
		    }
		    catch
		    {
			    // The block is deleted before rethrowing so it is not left allocated.
			    Module1.delete(ast);
			    throw;
		    }
		    m_NativeSite = null;
	    }
        ~HwordAppProxy()
        {
            Dispose(false);
        }

        unsafe public void InitInstance()
        {
            // A zero result clears m_Native and marks the instance invalid. The call uses
            // HwordGetApp rather than m_Native.
            if (0 == Module1.InitializeAppResources(Module1.HwordGetApp(), Module1.GetHwordAppInstance(), m_ShapeEngineResSite, m_UiEngineResSite, m_EditorResSite, m_ChartResSite, m_DiagramResSite))
            {
                m_Native = null;
            }
        }

        unsafe public void ExitInstance()
        {
            if (null != m_Native)
            {
                // The status result is discarded, and m_Native is cleared either way, so a
                // repeated ExitInstance skips this block.
                Module1.GetAppStatus(m_Native);
                m_Native = null;
            }
            HwordAppSiteProxy* x = m_NativeSite;
            if (null != x)
            {
                HwordAppSiteProxy* ty;
                ty = x;
                Module1.DestroyAppSiteProxy(ty);
                Module1.delete(ty);
                m_NativeSite = null;
            }
        }
	
	    public void ClearMemory()
	    {
	    }
	
	    unsafe public HwordFrameProxy CreateNewFrame()
	    {
		    // Reserves 160 bytes and fills them through CloneFrame. If that throws, the block is
		    // deleted and the exception rethrown; a null allocation or a null result returns null.
		    CHwordFrame* cHwordFrame = (CHwordFrame*)Module1.AllocateNativeMemory((uint)160);
            CHwordFrame* imp; 
		    try
		    {
			    if(null != cHwordFrame)
			    {
				    imp = Module1.CloneFrame(cHwordFrame);
			    }
                else
                {
                    imp = null;
                }
		    }
		    catch
		    {
			    Module1.delete((void*)cHwordFrame);
			    throw;
		    }
		    if(null == imp)
			    return null;
		    // ReleaseFrame runs before wrapping. The new proxy then gets the same pointer and a
		    // reference back to this app proxy.
		    Module1.ReleaseFrame((CHwordFrame*)imp);
		    HwordFrameProxy pApp = new HwordFrameProxy(this);
		    pApp.InitNative(imp);
		
		    return pApp;
	    }

	    unsafe public void DestroyFrame(HwordFrameProxy frame)
	    {
            if (null != frame)
            {
                frame.GetNativeFrame();
                frame.Destroy();
            }
	    }
	
	    public bool CheckOpenFile(string filePath)
	    {
		    return false;
	    }
	    unsafe public void RegisterClassObjects()
	    {
		    // App state 1 is set only when registration returns 0.
		    if(0 == Module1.RegisterComClassObjects((CComModule*)Module1.HwordGetApp(), 4u, 0u))
			    Module1.SetAppState(Module1.HwordGetApp(), 1);
	    }

	    unsafe public void RegisterDocObject()
	    {
            Module1.GetAppMode(Module1.HwordGetApp());
	    }
	
	    unsafe public bool RegisterServer(bool bRegister)
	    {
		    // bRegister maps to 1 or 0, and any nonzero result counts as success.
		    return 0 != Module1.SetAppMode(Module1.HwordGetApp(), bRegister?1:0);
	    }

	    unsafe public void SetEmbedded(bool isEmbedded)
	    {
            Module1.SetAppVisible(Module1.HwordGetApp(), isEmbedded);
	    }
	
	    public IHwordAppSiteProxy GetAppSite()
	    {
		    return m_Site;
	    }

	    unsafe public bool IsValidNativeInstance()
	    {
		    return (null != m_Native);
	    }

	    unsafe public void ReleaseSDSManager()
	    {
		    CHwordApp* imp = m_Native;
		    if(null != imp)
			    Module1.InitializeApp(imp);
	    }
	
	    /// <summary>
	    /// Explicit disposal calls ReleaseNative, while the finalizer path calls ExitInstance
	    /// instead.
	    /// </summary>
	    protected virtual void Dispose(bool disposing)
	    {
		    if (disposing)
		    {
			    ReleaseNative();
		    }
		    else
		    {
			    ExitInstance();
		    }
	    }
	
	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }
    }
}

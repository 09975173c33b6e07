// Stand-in for the word-processor engine's exported functions the module calls: the application object,
// frames, documents, views and windows. State lives in the engine's structs.
using System;
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    static CHwordApp* engineApp;

    internal static CHwordApp* HwordGetApp()
    {
        if (engineApp == null)
        {
            engineApp = (CHwordApp*)AllocateNativeMemory((uint)sizeof(CHwordApp));
            engineApp->Installed = 1;
        }
        return engineApp;
    }

    internal static HINSTANCE__* GetHwordAppInstance() => (HINSTANCE__*)Marshal.GetHINSTANCE(typeof(Module1).Module).ToPointer();

    internal static void SetFrameworkSite(CHwordApp* app, IOfficeFrameworkSite* site) => app->FrameworkSite = (long)site;

    // CHwordApp::InitInstance: needs the framework site and every resource site
    internal static int InitializeAppResources(CHwordApp* app, HINSTANCE__* instance, IShapeEngineResSite* shape, Talretec.Shape.UI.IUIEngineResSite* ui, Talretec.Shape.Editor.IEditorResSite* editor, IChartResSite* chart, IDiagramEngineResSite* diagram)
    {
        if (app->FrameworkSite == 0 || shape == null || ui == null || editor == null || chart == null || diagram == null)
            return 0;
        app->Instance = (long)instance;
        app->ShapeResSite = (long)shape;
        app->UIResSite = (long)ui;
        app->EditorResSite = (long)editor;
        app->ChartResSite = (long)chart;
        app->DiagramResSite = (long)diagram;
        app->ResourcesReady = 1;
        return 1;
    }

    // CHwordApp::ExitInstance: releases the resources, answers the last state
    internal static int GetAppStatus(CHwordApp* app)
    {
        app->ResourcesReady = 0;
        app->ShapeResSite = app->UIResSite = app->EditorResSite = app->ChartResSite = app->DiagramResSite = 0;
        return app->State;
    }

    // CComModule::RegisterClassObjects
    internal static int RegisterComClassObjects(ATL.CComModule* module, uint classContext, uint flags)
    {
        var app = (CHwordApp*)module;
        if (app->ClassObjectsRegistered != 0)
            return unchecked((int)0x800401FB); // CO_E_OBJISREG
        app->ClassContext = (int)classContext;
        app->ClassFlags = (int)flags;
        app->ClassObjectsRegistered = 1;
        return 0;
    }

    internal static void SetAppState(CHwordApp* app, int state) => app->State = state;

    // registers the document object; answers whether it is registered
    internal static int GetAppMode(CHwordApp* app)
    {
        app->DocObjectRegistered = app->ClassObjectsRegistered;
        return app->DocObjectRegistered;
    }

    // registers (1) or unregisters (0) the server; unregistering what is not registered fails
    internal static int SetAppMode(CHwordApp* app, int register)
    {
        if (register == 0 && app->ServerRegistered == 0)
            return 0;
        app->ServerRegistered = register;
        return 1;
    }

    internal static void SetAppVisible(CHwordApp* app, bool embedded) => app->Embedded = embedded ? 1 : 0;

    // releases the shared-data-set managers
    internal static void InitializeApp(CHwordApp* app) => app->SdsManagers = 0;

    internal static int GetLastNativeError() => HwordGetApp()->Installed;

    // CHwordFrame constructor: one reference for the application, one for the creator
    internal static CHwordFrame* CloneFrame(CHwordFrame* frame)
    {
        var app = HwordGetApp();
        frame->RefCount = 2;
        frame->App = (int)app;
        frame->FrameInterface = (int)frame;
        var helper = (CHwordUIHelper*)AllocateNativeMemory((uint)sizeof(CHwordUIHelper));
        helper->GroupCount = 3;
        helper->ItemsPerGroup = 10;
        helper->FontSize = 10f;
        frame->UIHelper = (int)helper;
        frame->TranslateManager = (int)AllocateNativeMemory((uint)sizeof(CHwordTranslateManager));
        frame->ImageManager = (int)AllocateNativeMemory((uint)sizeof(CHwordUIImageManager));
        app->FrameCount++;
        return frame;
    }

    internal static void ReleaseFrame(CHwordFrame* frame)
    {
        if (--frame->RefCount > 0)
            return;
        delete((void*)frame->UIHelper);
        delete((void*)frame->TranslateManager);
        delete((void*)frame->ImageManager);
        ((CHwordApp*)frame->App)->FrameCount--;
        delete(frame);
    }

    internal static void SetFrameSite(CHwordFrame* frame, HwordAppModule.HwordFrameSiteProxy* site) => frame->Site = (int)site;

    internal static void SetAppSite(CHwordApp* app, HwordAppModule.HwordAppSiteProxy* site) => app->AppSite = (int)site;

    internal static void SetSmartTagSite(CHwordApp* app, HwordAppModule.HwordSmartTagManagerSiteProxy* site) => app->SmartTagSite = (int)site;

    internal static CHwordUIHelper* GetUiHelper(CHwordFrame* frame) => (CHwordUIHelper*)frame->UIHelper;
    internal static CHwordTranslateManager* GetTranslationManager(CHwordFrame* frame) => (CHwordTranslateManager*)frame->TranslateManager;
    internal static CHwordUIImageManager* GetUiImageManager(CHwordFrame* frame) => (CHwordUIImageManager*)frame->ImageManager;

    // a view of a document in a frame
    internal static CHwordFrameAppView* CreateFrameAppView(CHwordFrame* frame, IHwordDocument* doc)
    {
        var view = (CHwordFrameAppView*)AllocateNativeMemory((uint)sizeof(CHwordFrameAppView));
        view->Frame = (int)frame;
        view->Document = (int)doc;
        view->ViewInterface = (int)view;
        return view;
    }

    internal static void CloseFrameAppView(CHwordFrameAppView* view)
    {
        if (IsWindow((HWND__*)view->RulerWindow) != 0)
            DestroyWindow((HWND__*)view->RulerWindow);
        delete(view);
    }

    internal static void SetAppViewSite(CHwordFrameAppView* view, IHwordViewSite* site) => view->ViewSite = (int)site;

    internal static void ClosePreview(CHwordFramePreview* preview) => delete(preview);

    // creates the view's ruler window under the parent
    internal static HWND__* SetAppViewWindow(CHwordFrameAppView* view, HWND__* parent, int style)
    {
        if (parent == null)
            return null;
        var hwnd = (HWND__*)AllocateNativeMemory((uint)sizeof(HWND__));
        hwnd->Alive = 1;
        hwnd->Style = style;
        hwnd->Parent = (long)parent;
        view->RulerWindow = (int)hwnd;
        return hwnd;
    }

    /// <summary>
    /// The Windows IsWindow asks the window manager whether a handle names an existing window. This
    /// stub takes a handle to be a pointer to its own HWND__ block. It checks only the alive mark
    /// that SetAppViewWindow sets and DestroyWindow clears.
    /// </summary>
    internal static int IsWindow(HWND__* hwnd) => hwnd != null && hwnd->Alive == 1 ? 1 : 0;

    internal static int DestroyWindow(HWND__* hwnd)
    {
        if (IsWindow(hwnd) == 0)
            return 0;
        // The Windows DestroyWindow also destroys child windows and sends WM_DESTROY and
        // WM_NCDESTROY. Here only the alive mark is cleared, no message is sent, and the block
        // stays allocated.
        hwnd->Alive = 0;
        return 1;
    }
}

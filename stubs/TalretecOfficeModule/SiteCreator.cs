// Stand-in for the maker's TalretecOfficeModule: the managed site interfaces an office app implements for the
// engines (framework, shape, UI, editor, chart, diagram resources) and SiteCreator, which wraps one in a native
// site object (a native word holding a handle to the managed site) for the engine to keep.
using System;
using System.Runtime.InteropServices;

namespace TalretecOfficeModule
{
    public interface IOfficeFrameworkSiteCli { }

    public static class SiteCreator
    {
        public static IntPtr CreateOfficeFrameworkSite(IOfficeFrameworkSiteCli site) => Create(site);
        public static IntPtr CreateShapeEngineResSite(Talretec.Shape.IShapeEngineResSiteCli site) => Create(site);
        public static IntPtr CreateUIEngineResSite(Talretec.Shape.IUIEngineResSiteCli site) => Create(site);
        public static IntPtr CreateEditorResSite(Talretec.Shape.IEditorResSiteCli site) => Create(site);
        public static IntPtr CreateChartResSite(Talretec.Shape.Chart.IChartResSiteCli site) => Create(site);
        public static IntPtr CreateDiagramEngineResSite(Talretec.Shape.Diagram.IDiagramEngineResSiteCli site) => Create(site);

        // the native site: one word holding a handle to the managed site; none for no site
        private static IntPtr Create(object site)
        {
            if (site == null)
                return IntPtr.Zero;
            IntPtr native = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(native, GCHandle.ToIntPtr(GCHandle.Alloc(site)));
            return native;
        }
    }
}

namespace Talretec.Shape
{
    public interface IShapeEngineResSiteCli { }
    public interface IUIEngineResSiteCli { }
    public interface IEditorResSiteCli { }
}

namespace Talretec.Shape.Chart
{
    public interface IChartResSiteCli { }
}

namespace Talretec.Shape.Diagram
{
    public interface IDiagramEngineResSiteCli { }
}

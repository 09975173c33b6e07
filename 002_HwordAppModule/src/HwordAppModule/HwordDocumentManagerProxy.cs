/*
 * Keeps one shared list of document proxies, looked up by native document pointer.
 * CreateDocumentProxy wraps a pointer and appends it, GetDocumentProxy finds it by a linear
 * search, and RemoveDocument drops and disposes it.
 */
using System;
using System.Collections.Generic;
namespace HwordAppModule
{
    public class HwordDocumentManagerProxy : IDisposable
    {
        private static HwordDocumentManagerProxy m_Inst = null;


        static public HwordDocumentManagerProxy GetInst()
        {
            // The single instance is made on the first call and returned on every later call.
            if(null == m_Inst)
            {
                m_Inst = new HwordDocumentManagerProxy();
            }
            return m_Inst;
        }

        private readonly List<HwordDocProxy> m_DocList = new List<HwordDocProxy>();
        private HwordDocumentManagerProxy()
        {
        }
        ~HwordDocumentManagerProxy()
        {
            Dispose(false);
        }

	    unsafe public HwordDocProxy CreateDocumentProxy(IHwordDocument* doc)
	    {
		    // A pointer already in the list gets a second proxy, and GetDocumentProxy keeps
		    // returning the earlier one.
		    HwordDocProxy nDoc=new HwordDocProxy(doc);
		    m_DocList.Add(nDoc);
		    return nDoc;
	    }
	    public void RemoveDocument(HwordDocProxy doc)
	    {
		    // A null or unlisted doc leaves the list unchanged; only a non-null doc is disposed.
		    m_DocList.Remove(doc);
		    if(doc!=null) doc.Dispose();
	    }
	    unsafe public HwordDocProxy GetDocumentProxy(IHwordDocument* doc)
	    {
		    int count=m_DocList.Count;

            int i;
            for (i = 0; i < count; i++)
            {
                // The first match ends the loop; with no match, i equals count and null is
                // returned.
                if(doc == m_DocList[i].GetNativeDocument())
                {
                    break;
                }
            }
            if(i < count)  return m_DocList[i];
            return null;
	    }

	    protected virtual void Dispose(bool disposing)
	    {
		    if (disposing)
		    {
			    ReleaseManaged();
		    }
		    else
		    {
			    ReleaseUnmanaged();
		    }
	    }

	    private void ReleaseManaged()
	    {
	    }

	    private void ReleaseUnmanaged()
	    {
	    }

	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }
    }
}

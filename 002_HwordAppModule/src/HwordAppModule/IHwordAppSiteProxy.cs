/*
 * A site contract for frame lookup by index or active frame, quitting, agent begin and end
 * messages, and running a named actor.
 */
using TalretecOfficeModule.Interop.OfficeInterface;

namespace HwordAppModule
{
    public interface IHwordAppSiteProxy
    {
        HwordFrameProxy GetActiveFrameProxy();
        int GetFrameCount();
        HwordFrameProxy GetFrameByIndex(int index);
        void Quit();
        void BeginAgent(string message);
        void EndAgent(string message);
        void RunActor(string actorName);
    }
}

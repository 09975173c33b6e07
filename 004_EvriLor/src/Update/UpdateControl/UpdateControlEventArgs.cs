/*
 * Event data holding an UpdateServerResult and a state, both set only by the constructor and
 * read-only afterwards.
 */
using System;

namespace EvriLor.Update.UpdateControl
{
    // 엔진이 알리는 상태와 결과
    public class UpdateControlEventArgs : EventArgs
    {
        public enum States
        {
            Error
        }

        public UpdateControlEventArgs(UpdateServerResult result, States state)
        {
            Result = result;
            State = state;
        }

        public UpdateServerResult Result { get; private set; }
        public States State { get; private set; }
    }
}

using System;
using Hnc.Controls;
using Hnc.Controls.Native;
using Hnc.Windows;
using Hnc.Util;
using System.Windows;
using SmartInput.View;

namespace SmartInput
{
    /// <summary>
    /// 어플리케이션 시작을 결정하는 클래스
    /// </summary>
    sealed class AppStarter
    {
        /// <summary>
        /// 프로그램 시작 위치
        /// </summary>
        /// <param name="args">명령행 입력</param>
        [STAThread]
        public static void Main(string[] args)
        {
            if (Hnc.Frame.FrameEngine.IsRequiredReboot())
            {
                return; // AppStarter.Main이 수정된 다음 재부팅하라는 메시지를 출력하기 때문에 메시지 중복 방지
            }
            var frameWrapper = new AppFrameWrapper();
            frameWrapper.Run(true, args);
        }

    }
}

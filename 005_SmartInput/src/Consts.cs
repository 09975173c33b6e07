/*
 * Shared integer codes and settings: smart-input message codes numbered up from base 400 (text is
 * 401, receive data 408), a disconnect status code of 504, view-mode indices, a size threshold and
 * a clipboard format name.
 */
namespace SmartInput
{
    class Consts
    {
		// SMART INPUT IO Format
		public const int SI_MSG_IO_BASE = 400;
		public const int SI_MSG_TEXT = (SI_MSG_IO_BASE + 1);
		public const int SI_MSG_COMMAND_ENTER = (SI_MSG_IO_BASE + 2);
		public const int SI_MSG_COMMAND_BACK = (SI_MSG_IO_BASE + 3);
		public const int SI_MSG_FILE = (SI_MSG_IO_BASE + 4);
		public const int SI_MSG_LISTCOUNT = (SI_MSG_IO_BASE + 5);
		public const int SI_MSG_DEVICENAME = (SI_MSG_IO_BASE + 6);
		public const int SI_MSG_SENDCANCEL = (SI_MSG_IO_BASE + 7);
		public const int SI_MSG_RECEIVE_DATA = (SI_MSG_IO_BASE + 8);

		public const int VIEW_LARGEICON = 0;
		public const int VIEW_SIDEBYSIDE = 1;
		public const int VIEW_DETAILS = 2;

		// COMMON MESSAGE IO Format
		public const int COMMON_MSG_IO_BASE = 500;
		public const int COMMON_MSG_STATUS_DISCONNECT = (COMMON_MSG_IO_BASE + 4);

		/// <summary>
		/// Single files below this many bytes are received without a progress dialog.
		/// </summary>
		public const int MINIMUM_SIZE = 30000;

		public const string CLIPBOARD_TAG = "HANCOMSMARTINPUT";
	}
}

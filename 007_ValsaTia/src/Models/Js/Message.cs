/*
 * One message to or from the page script: an id, string arguments and a reply payload.
 */
namespace ValsaTia.Models.Js
{
    class Message
    {
        public int id { get; set; }
        public string[] args { get; set; }
        public object datas { get; set; }
        public int pos { get; set; }
    }
}

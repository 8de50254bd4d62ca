/*
 * Declares Item, a mutable record of one int Code plus nine smaller numbers, five bytes and four
 * shorts, all set to zero when an instance is constructed.
 */
namespace Chat
{
    public class Item
    {
        /// <summary>
        /// Zeroes each property explicitly; the result is the same as the default value C# already
        /// gives these types.
        /// </summary>
        public Item()
        {
            this.Code = 0;
            this.Grade = 0;
            this.ent = 0;
            this.Trans = 0;
            this.Lev = 0;
            this.Ran = 0;
            this.opt1 = 0;
            this.opt2 = 0;
            this.opt3 = 0;
            this.opt4 = 0;
        }

        public int Code { get; set; }

        public byte Grade { get; set; }

        public byte ent { get; set; }

        public byte Trans { get; set; }

        public byte Lev { get; set; }

        public byte Ran { get; set; }

        public short opt1 { get; set; }

        public short opt2 { get; set; }

        public short opt3 { get; set; }

        public short opt4 { get; set; }
    }
}

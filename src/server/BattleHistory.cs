/*
 * Battle result record whose identity is only the pair of character index and slot number.
 * EnemyIdx, Win, Score and Time are ignored for equality and hashing.
 */
using System;

namespace server
{
    public class BattleHistory
    {
        public BattleHistory() { }

        public virtual long CharIdx { get; set; }
        public virtual int SlotNo { get; set; }
        public virtual long EnemyIdx { get; set; }
        public virtual int  Win { get; set; }
        public virtual int  Score { get; set; }
        public virtual DateTime  Time { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as BattleHistory;

            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (CharIdx == other.CharIdx) && (SlotNo == other.SlotNo);
        }

        public override int GetHashCode()
        {
            // Builds the hash from "CharIdx|SlotNo". For example, 1 and 23 give "1|23" while 12
            // and 3 give "12|3", so the separator keeps them apart. Equal records always produce
            // the same string.
            return (CharIdx + "|" + SlotNo).GetHashCode();
        }
    }
}

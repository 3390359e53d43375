/*
 * Two mutable holders each pair a group ID with untyped ArrayList collections; -1 is the ID's
 * starting and reset value, and Clear returns an instance to its newly constructed state for
 * reuse.
 */
using System.Collections;

namespace TORTELIO.PrintBarrier {
    public class CPageGroupTrace {
        public int GroupID;
        public ArrayList arrayTrace;

        public CPageGroupTrace() {
            GroupID = -1;
            arrayTrace = new ArrayList();
        }

        public void Clear() {
            GroupID = -1;
            arrayTrace.Clear();
        }
    }

    public class CGroupLimit {
        public int GroupID;
        public ArrayList arrayLimit;
        public ArrayList arrayLimitOther;

        public CGroupLimit() {
            GroupID = -1;
            arrayLimit = new ArrayList();
            arrayLimitOther = new ArrayList();
        }

        /// <summary>
        /// The lists are emptied in place, so any outside reference to them sees the clearing.
        /// </summary>
        public void Clear() {
            GroupID = -1;
            arrayLimit.Clear();
            arrayLimitOther.Clear();
        }
    }
}

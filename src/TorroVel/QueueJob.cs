/*
 * A job in two phases. The start function runs once and returns a done check and an end action.
 * QueueExecutor.Update starts the job, polls Done on later calls, and calls InvokeEndMethod once
 * Done is true. Both invoke methods are guarded by flags, so repeated calls do nothing.
 */
using System;

namespace TorroVel
{
    public class QueueJob
    {
        private Func<QueueJobStartMethodReturn> startMethod;
        private QueueJobStartMethodReturn startMethodReturn;

        public QueueJob(Func<QueueJobStartMethodReturn> startMethod)
        {
            this.startMethod = startMethod;
        }

        public bool InvokedStartMethod { get; private set; }

        public bool InvokedEndMethod { get; private set; }

        public bool Done
        {
            get
            {
                // Returns false before the job starts, so an unstarted job never counts as done.
                if (this.startMethodReturn == null) return false;
                return this.startMethodReturn.DoneMethod();
            }
        }

        public void InvokeStartMethod()
        {
            if (this.InvokedStartMethod) return;
            this.startMethodReturn = this.startMethod();
            // The flag is set only after startMethod returns. If startMethod throws, the flag
            // stays false and a later call would run it again.
            this.InvokedStartMethod = true;
        }

        public void InvokeEndMethod()
        {
            if (this.InvokedEndMethod) return;
            // Calling this before InvokeStartMethod throws, because startMethodReturn is still
            // null.
            this.startMethodReturn.EndMethod();
            this.InvokedEndMethod = true;
        }

        public class QueueJobStartMethodReturn
        {
            public QueueJobStartMethodReturn(Func<bool> doneMethod, FuncVoid endMethod)
            {
                this.DoneMethod = doneMethod;
                this.EndMethod = endMethod;
            }

            public FuncVoid EndMethod { get; private set; }

            public Func<bool> DoneMethod { get; private set; }
        }
    }
}

/*
 * Holds an import's progress as a state plus two counters. The setters are internal, so only code
 * in this assembly advances it, while any caller can read it.
 */
namespace App
{
    public sealed class ImportProgress
    {
        /// <summary>
        /// The step names share values with Active and Complete, so CollectingCells equals
        /// ImportingCells equals Active. A switch therefore cannot list both an alias and its base
        /// as cases.
        /// </summary>
        public enum ImportState
        {
            Pending = 0,
            Active = 1,
            Complete = 2,
            Cancelled = 3,
            // The import's steps: collecting and importing cells run as Active, a processed
            // import is Complete.
            CollectingCells = Active,
            ImportingCells = Active,
            ImportProcessed = Complete
        }

        private ImportState state;

        private int numberDone;

        private int totalToDo;

        public bool IsFinished
        {
            get
            {
                // The state is cast to int and compared with a value from Constants, not with an
                // enum member.
                return ((int)this.State) == Constants.c3f5809928ed10f94745b79b48f9d45e0(1648);
            }
        }

        public ImportState State
        {
            get
            {
                return this.state;
            }
            internal set
            {
                // Skipping an equal value only avoids a redundant write, and nothing else happens
                // on change.
                if (this.state != value)
                {
                    this.state = value;
                }
            }
        }

        public int NumberDone
        {
            get
            {
                return this.numberDone;
            }
            internal set
            {
                if (this.numberDone != value)
                {
                    this.numberDone = value;
                }
            }
        }

        /// <summary>
        /// Nothing rejects negatives or keeps NumberDone at or below TotalToDo.
        /// </summary>
        public int TotalToDo
        {
            get
            {
                return this.totalToDo;
            }
            internal set
            {
                if (this.totalToDo != value)
                {
                    this.totalToDo = value;
                }
            }
        }
    }
}

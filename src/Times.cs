/*
 * One stored time record of a project, where DateTime.MinValue marks an unset Start or End.
 */
using SqliteORM;
using System;

namespace TimeMeasure
{
    [Table]
    public class Times : TableBase<Times>
    {
        [PrimaryKey(true)]
        public long Id;

        [ForeignKey(typeof(Project))]
        public long ProjectId;   // The connected project

        [Field]
        public DateTime Start = DateTime.MinValue;

        [Field]
        public DateTime End = DateTime.MinValue;

        [Field]
        public bool ManuallyAdded;

        public TimeSpan Time
        {
            get
            {
                // Equal values, including a never-started record with both at MinValue, give zero.
                if (End == Start)
                    return new TimeSpan(0);
                // Open record: counts up to now.
                if (End == DateTime.MinValue)
                    return DateTime.Now - Start;
                return End - Start;
            }
        }

        public bool Active
        {
            set
            {
                // Stop
                if (Active && !value)
                {
                    // Stopping stamps End and saves at once.
                    End = DateTime.Now;
                    Save();
                }

                // (Re)start
                if (!Active)
                {
                    // Restarting overwrites Start, so this record's earlier span is replaced, not
                    // added to; true while already active changes nothing.
                    if (value)
                    {
                        End = DateTime.MinValue;
                        Start = DateTime.Now;
                        Save();
                    }
                }
            }
            get
            {
                // Active means started but not yet ended.
                if (Start != DateTime.MinValue && End == DateTime.MinValue)
                    return true;
                return false;
            }
        }
    }
}

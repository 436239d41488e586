using SqliteORM;
using System;

namespace TimeMeasure
{
    [Serializable]
    public abstract class TableBase<T>
    {
        /// <summary>
        /// Save the current object
        /// </summary>
        public virtual void Save()
        {
            using (var adapter = TableAdapter<T>.Open())
                adapter.CreateUpdate(this);
        }

        /// <summary>
        /// Opens a new adapter and passes it to a handler
        /// </summary>
        public static void Do(Action<TableAdapter<T>> action)
        {
            using (var adapter = TableAdapter<T>.Open())
                action(adapter);
        }

        /// <summary>
        /// Delete an entry by their arguments
        /// </summary>
        public static void Delete(params object[] args)
        {
            using (var adapter = TableAdapter<T>.Open())
                adapter.Delete(args);
        }

        public static T Read(params object[] args)
        {
            using (var adapter = TableAdapter<T>.Open())
                return adapter.Read(args);
        }

        public static TReturn Get<TReturn>(Func<TableAdapter<T>, TReturn> action)
            where TReturn : class
        {
            using (var adapter = TableAdapter<T>.Open())
                return action(adapter);
        }
    }
}

namespace ComicDown.Model
{
    /// <summary>
    /// A model whose data is read from the web on first use, on its own thread pool.
    /// </summary>
    public abstract class DataModelBase
    {
        public abstract bool IsFilled { get; }
        protected abstract void FillData();
        protected virtual void BeforeFillData() { }
        protected virtual void AfterFillData() { }
        protected abstract ThreadPool ThreadPool { get; }
        protected abstract object ThreadKey { get; }

        /// <summary>
        /// A filled model calls back at once; otherwise filling is queued under ThreadKey and the
        /// callback runs after it on the pool's thread.
        /// </summary>
        public void GetData(GetDataDelegate callback)
        {
            if (IsFilled)
            {
                if (callback != null) callback(this);
                return;
            }

            ThreadPool.Add(ThreadKey, o =>
            {
                BeforeFillData();
                FillData();
                AfterFillData();
                if (callback != null) callback(this);
            });
        }
    }
}

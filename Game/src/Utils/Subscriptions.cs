using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Disposing ends what is held and empties the list, so the same object serves the next match.
    /// </summary>
    public class Subscriptions
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        public void Add(IDisposable disposable)
        {
            disposables.Add(disposable);
        }

        public void Dispose()
        {
            var ended = new List<IDisposable>(disposables);
            disposables.Clear();
            ended.ForEach(disposable => disposable.Dispose());
        }
    }
}

namespace desktoptodo.View
{
    using System;
    using System.IO;

    /// <summary>
    /// Base of the grid and toolbar layout managers: the path of the saved layout file and an
    /// in-memory copy of the starting layout, which a reset loads back.
    /// </summary>
    public abstract class LayoutManager : IDisposable
    {
        protected string mLayoutPath;
        protected MemoryStream mLayoutStream;

        protected LayoutManager(string layoutPath)
        {
            mLayoutPath = layoutPath;
            mLayoutStream = new MemoryStream();
        }

        public void Dispose()
        {
            mLayoutStream.Dispose();
        }
    }
}

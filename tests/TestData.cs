/*
 * Each test instance gets a new, uniquely named temporary root, and the shared Params.data_path
 * read by the code under test is pointed at it. Because that path is shared, the assembly
 * attribute stops tests from running in parallel.
 */
using System;
using System.IO;
using BrabeTra.Ext_Class;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrabeTra.Tests
{
    /// <summary>
    /// Points Params.data_path at a new temporary folder holding Brabetra/Content for each test.
    /// </summary>
    public abstract class TestData : IDisposable
    {
        protected readonly string Root;
        protected readonly string Content;

        protected TestData()
        {
            Root = Path.Combine(Path.GetTempPath(), "brabetra-" + Guid.NewGuid().ToString("N"));
            Content = Path.Combine(Root, "Brabetra", "Content");
            Directory.CreateDirectory(Content);
            Params.data_path = Root;
        }

        protected string ContentFile(string name)
        {
            return Path.Combine(Content, name);
        }

        public void Dispose()
        {
            // Deletes recursively, removing every file the test wrote.
            Directory.Delete(Root, true);
        }
    }
}

/*
 * Two SharedMemoryHelper instances open the same randomly named block, standing for the window and
 * its host, and the tests check the text they pass. Each WriteMemory appends one field, joined to
 * earlier ones with ';'. ReadMemory returns the joined text, and ResetMemory empties it for both
 * sides. Opening an existing name again keeps its content, and a write that would not fit is
 * refused, leaving the content unchanged.
 */
using System;
using EvriLor;
using Xunit;

namespace Program.Tests.EvriLor
{
    // The window and its host each open the shared memory by name; these two helpers stand on the two sides.
    public class SharedMemoryHelperTests : IDisposable
    {
        /// <summary>
        /// Random suffix, so separate runs do not open the same block.
        /// </summary>
        private readonly string name = "HSSM_" + Guid.NewGuid().ToString("N");
        private readonly SharedMemoryHelper window = new SharedMemoryHelper();
        private readonly SharedMemoryHelper host = new SharedMemoryHelper();

        public void Dispose()
        {
            window.Dispose();
            host.Dispose();
        }

        [Fact]
        public void TabHandOffReachesTheHostWhichEmptiesTheMemory()
        {
            Assert.True(window.OpenSharedMemory(name, 2048));
            Assert.True(host.OpenSharedMemory(name, 2048));

            window.WriteMemory("Left:120");
            window.WriteMemory("Top:80");
            window.WriteMemory("OpenHome");
            window.WriteMemory("Latest:Update");

            Assert.Equal("Left:120;Top:80;OpenHome;Latest:Update", host.ReadMemory());
            host.ResetMemory();
            // Read through the other helper: the reset shows on both sides.
            Assert.Equal("", window.ReadMemory());
        }

        [Fact]
        public void HostRequestsAreReadAsTheirFieldsUntilReset()
        {
            Assert.True(host.OpenSharedMemory(name, 2048));
            host.WriteMemory("CreateStartMenuShortCut");
            host.WriteMemory("SelectIndex:201");

            // the window's timer opens the memory on every tick: a second open keeps what is there
            Assert.True(window.OpenSharedMemory(name, 2048));
            Assert.True(window.OpenSharedMemory(name, 2048));
            Assert.Equal(new[] { "CreateStartMenuShortCut", "SelectIndex:201" }, window.ReadMemory().Split(';'));

            window.ResetMemory();
            host.WriteMemory("Left:1;Top:2;OpenUpdate");
            // A single write may itself hold ';', so the reader sees three fields here.
            Assert.Equal(3, window.ReadMemory().Split(';').Length);
        }

        [Fact]
        public void AFieldThatDoesNotFitIsRefusedAndTheContentKept()
        {
            // In a 32-byte block "Left:1" fits, but adding the second field does not.
            Assert.True(window.OpenSharedMemory(name, 32));
            Assert.True(window.WriteMemory("Left:1"));
            Assert.False(window.WriteMemory("Top:123456789"));
            Assert.Equal("Left:1", window.ReadMemory());
        }
    }
}

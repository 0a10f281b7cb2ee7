/*
 * Runs two built console programs under the script utility so they get a terminal, captures their
 * output, and uses regexes to check that their thread messages come in strict pairs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ProgramTests
{
    // Starts a built program on a terminal from script, presses a key at once and waits at most the given seconds.
    static string Run(string program, int seconds)
    {
        // The -qec flags run the program quietly and return its exit code, and /dev/null discards
        // the typescript so only standard output is read.
        var info = new ProcessStartInfo("script", new[] { "-qec", Path.Combine(AppContext.BaseDirectory, program), "/dev/null" })
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(info)!;
        process.StandardInput.Write('\n');
        // Closing input after the single newline gives the program end-of-file on any later read.
        process.StandardInput.Close();
        // Reading before waiting keeps a full output pipe from blocking the child and stalling
        // WaitForExit.
        var output = process.StandardOutput.ReadToEndAsync();
        bool exited = process.WaitForExit(seconds * 1000);
        // Kill(true) ends script and the program it started before the assertion fails.
        if (!exited) process.Kill(true);
        Assert.True(exited, program + " did not end in time");
        return output.Result;
    }

    [Fact]
    public void ThreadOneRunsOneThreadAtATime()
    {
        var lines = Regex.Matches(Run("ThreadOne", 60), @"Thread ID \d+ Starting|exception exiting willingly").Select(m => m.Value).ToArray();
        Assert.Equal(10, lines.Length);
        // Even indexes must be starts and odd ones exits, so no thread starts before the previous
        // one ends.
        for (int i = 0; i < 10; i += 2)
        {
            Assert.StartsWith("Thread ID", lines[i]);
            Assert.Equal("exception exiting willingly", lines[i + 1]);
        }
    }

    [Fact]
    public void AutoResetEventTestAdmitsOneWriterAtATime()
    {
        var lines = Regex.Matches(Run("AutoResetEventTest", 90), @"Thread (\d+) (is waiting|is writting|has completed)").ToArray();
        Assert.Equal(5, lines.Count(m => m.Groups[2].Value == "is waiting"));
        var writes = lines.Where(m => m.Groups[2].Value != "is waiting").ToArray();
        Assert.Equal(10, writes.Length);
        for (int i = 0; i < 10; i += 2)
        {
            Assert.Equal("is writting", writes[i].Groups[2].Value);
            Assert.Equal("has completed", writes[i + 1].Groups[2].Value);
            // Each writing line must be followed by a completed line from the same thread id.
            Assert.Equal(writes[i].Groups[1].Value, writes[i + 1].Groups[1].Value);
        }
    }
}

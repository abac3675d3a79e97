/*
 * Runs the example host as a separate mono process in a fresh temporary folder and checks what the
 * subassembly prints and whether the proxy library exists. The constructor copies the host, the
 * subassembly and the template into that folder, and Run starts the host there and returns its
 * exit code, standard output and standard error. Between runs the tests edit, re-date or delete
 * the template to see when the proxy is rebuilt or reused.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The static constructor runs once a process, so each run of the example is a process of its own
	/// in a fresh folder.
	/// </summary>
	public class BindingTests
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private string Template => Path.Combine(_folder, "ProxyDllTemplate.tpl");
		private string Proxy => Path.Combine(_folder, "449014e772c7426fa93b04a815750b7a_Proxy.dll");

		public BindingTests()
		{
			Directory.CreateDirectory(_folder);
			foreach (var file in new[] { "Host.exe", "Acostamento_Escalonado.dll", "ProxyDllTemplate.tpl" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(_folder, file));
		}

		private (int code, string output, string error) Run()
		{
			var info = new ProcessStartInfo("mono", "Host.exe")
			{
				WorkingDirectory = _folder,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (var process = Process.Start(info))
			{
				// Standard error is read asynchronously while standard output is read to its end,
				// so a full error pipe cannot stall the child process before its output is done.
				var error = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return (process.ExitCode, output, error.Result);
			}
		}

		[Fact]
		public void FirstRunBuildsTheProxyAndEachCallReachesIt()
		{
			var run = Run();

			Assert.Equal(0, run.code);
			var expected = new[] { "GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw" }
				.Select(call => call + " Acostamento_Escalonado 449014e772c7426fa93b04a815750b7a.xaml 13.5.131.0");
			Assert.Equal(expected, run.output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			Assert.True(File.Exists(Proxy));
		}

		[Fact]
		public void LibraryIsReusedUntilTheTemplateIsWrittenAfterIt()
		{
			var first = Run().output;
			File.WriteAllText(Template, File.ReadAllText(Template).Replace("%Version_Proxy%", "%Version_Proxy% changed"));

			// Dating the template a minute before the proxy makes the existing library count as
			// current, so the edited template must be ignored.
			File.SetLastWriteTime(Template, File.GetLastWriteTime(Proxy).AddMinutes(-1));
			Assert.Equal(first, Run().output);

			// A minute after the proxy, the template counts as newer and the rebuilt proxy prints
			// the changed version text.
			File.SetLastWriteTime(Template, File.GetLastWriteTime(Proxy).AddMinutes(1));
			Assert.Contains("13.5.131.0 changed", Run().output);
		}

		[Fact]
		public void ExistingLibraryIsUsedWhenTheTemplateIsGone()
		{
			var first = Run().output;
			File.Delete(Template);

			var run = Run();

			Assert.Equal(0, run.code);
			Assert.Equal(first, run.output);
		}

		[Fact]
		public void TemplateThatDoesNotCompileStopsTheTypeAndLeavesNoLibrary()
		{
			Run();
			File.WriteAllText(Template, "not C#");
			File.SetLastWriteTime(Template, File.GetLastWriteTime(Proxy).AddMinutes(1));

			var run = Run();

			Assert.NotEqual(0, run.code);
			Assert.Contains("Failed to compile assembly from source!", run.error);
			Assert.False(File.Exists(Proxy));
		}
	}
}

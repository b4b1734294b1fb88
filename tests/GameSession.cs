// The scene the start builds, for a test: a fresh world, the loopback SNTP answerer, and the player's commands;
// and the machine online for a test, through a loopback HTTP answerer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Ntp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh world and its own SNTP answerer. Tests run one at a time because Host,
/// PlayerPrefs, the console and HttpClient.DefaultProxy are shared by every test.
/// </summary>
public sealed class GameSession : IDisposable
{
	private readonly NtpServer mNtp = new NtpServer();
	private readonly StringWriter mOut = new StringWriter();
	private readonly Runner mRunner;

	public GameSession(string iPrefsFile = null)
	{
		Host.Reset();
		GUIManager.ButtonFlag = false;
		if (iPrefsFile != null) {
			Host.PrefsFile = iPrefsFile;
		}
		// The SNTP answerer has to be listening before the scene is built, because the build is
		// handed its port.
		mNtp.Start();
		Scene.Build(mNtp.Port);
		mRunner = new Runner(mOut);
	}

	/// <summary>
	/// Runs the commands and answers what they printed (the game's log lines go to the console).
	/// </summary>
	public string Run(params string[] iCommands)
	{
		// Run returns only what this call's commands printed, not what earlier calls printed.
		mOut.GetStringBuilder().Clear();
		foreach (string lCommand in iCommands) {
			mRunner.Run(lCommand);
		}
		return mOut.ToString();
	}

	/// <summary>
	/// Puts "Key=1" or "Key=text" entries in the save.
	/// </summary>
	public static void SetPrefs(params string[] iEntries)
	{
		foreach (string lEntry in iEntries) {
			// The value is only the text between the first and second '='. An entry with no '='
			// throws.
			string[] lPair = lEntry.Split('=');
			int lValue;
			// Anything that parses as a number is saved as an int, so "Coin=7" and "Coin=007" both
			// save 7.
			if (int.TryParse(lPair[1], out lValue)) {
				PlayerPrefs.SetInt(lPair[0], lValue);
			} else {
				PlayerPrefs.SetString(lPair[0], lPair[1]);
			}
		}
	}

	/// <summary>
	/// Runs iAction and answers the game's log lines it printed.
	/// </summary>
	public static string Log(Action iAction)
	{
		StringWriter lLog = new StringWriter();
		TextWriter lConsole = Console.Out;
		Console.SetOut(lLog);
		try {
			iAction();
		} finally {
			// The console is put back even when iAction throws.
			Console.SetOut(lConsole);
		}
		return lLog.ToString();
	}

	public void Dispose()
	{
		mNtp.Dispose();
	}
}

// The machine online for a test: a loopback HTTP answerer that is both the proxy (nothing leaves this
// machine) and the game's API server; it keeps each request as "request line\nbody".
public sealed class Network : IDisposable
{
	private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// The proxy and API URL in force now are kept so Dispose can put them back.
	/// </summary>
	private readonly IWebProxy mProxy = HttpClient.DefaultProxy;
	private readonly string mApiUrl = Property.ApiUrl;
	private readonly List<string> mRequests = new List<string>();
	private readonly string mAnswer;
	public string Status = "200 OK";

	public Network(string iAnswer = "")
	{
		mAnswer = iAnswer;
		mListener.Start();
		// Port 0 lets the system pick a free port, so the port is read back only after Start.
		string lUrl = "http://127.0.0.1:" + ((IPEndPoint)mListener.LocalEndpoint).Port + "/";
		HttpClient.DefaultProxy = new WebProxy(lUrl);
		Property.ApiUrl = lUrl;
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Task.Run(Serve);
	}

	private async Task Serve()
	{
		while (true) {
			using (TcpClient lClient = await mListener.AcceptTcpClientAsync())
			using (NetworkStream lStream = lClient.GetStream()) {
				StreamReader lReader = new StreamReader(lStream, Encoding.ASCII);
				string lRequest = lReader.ReadLine();
				int lLength = 0;
				// Headers are read up to the blank line. The number comes after the 15 characters
				// of "Content-Length:", and int.Parse accepts the space before it.
				for (string lHeader; (lHeader = lReader.ReadLine()) != ""; ) {
					if (lHeader.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) {
						lLength = int.Parse(lHeader.Substring(15));
					}
				}
				char[] lBody = new char[lLength];
				lReader.ReadBlock(lBody, 0, lLength);
				// Status is read for each request, so a test can change it between calls.
				string lAnswer = "HTTP/1.1 " + Status + "\r\nContent-Length: " + mAnswer.Length + "\r\nConnection: close\r\n\r\n" + mAnswer;
				// Serve runs on a pool thread while the test calls Find, so both lock the list.
				lock (mRequests) {
					mRequests.Add(lRequest + "\n" + new string(lBody));
				}
				lStream.Write(Encoding.ASCII.GetBytes(lAnswer));
			}
		}
	}

	public List<string> Find(string iText)
	{
		lock (mRequests) {
			return mRequests.FindAll(r => r.Contains(iText));
		}
	}

	public void Dispose()
	{
		mListener.Stop();
		HttpClient.DefaultProxy = mProxy;
		Property.ApiUrl = mApiUrl;
	}
}


/*	NTPサーバーから現在時刻(UTC)を取得する SNTP クライアント
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Gets UTC from an SNTP server on a background thread and hands the result back on the main thread
/// in Update. Requests made while a query runs join that query. A success is cached with a
/// Stopwatch, so later cache reads add the elapsed time instead of asking the server again.
/// </summary>
public class NTPManager : EL_Singleton<NTPManager>
{
	private const int NTP_PACKET_SIZE = 48;
	private const byte NTP_CLIENT_REQUEST = 0x1B;		// LI = 0, VN = 3, Mode = 3 (client)
	private const int NTP_MODE_SERVER = 4;
	/// <summary>
	/// Byte offset of the server's transmit timestamp: 32-bit seconds since 1900, then a 32-bit
	/// fraction.
	/// </summary>
	private const int NTP_TRANSMIT_TIMESTAMP = 40;
	private static readonly DateTime sNtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// NTPサーバー
	/// </summary>
	public string NtpHost = "ntp.nict.jp";
	public int NtpPort = 123;
	/// <summary>
	/// 応答待ちの時間(ミリ秒)
	/// </summary>
	public int TimeoutMs = 3000;

	/// <summary>
	/// 問い合わせ結果を待っているハンドラ
	/// </summary>
	private List<Action<bool, DateTime>> mHandlers = new List<Action<bool, DateTime>>();
	private bool mIsQuerying = false;

	// 問い合わせスレッドからの結果 (mLock で保護)
	private readonly object mLock = new object();
	private bool mIsAnswered = false;
	private bool mAnswerResult = false;
	private DateTime mAnswerUtc = DateTime.MinValue;
	/// <summary>
	/// Started when the answer arrives, so the cache's age counts from reception.
	/// </summary>
	private System.Diagnostics.Stopwatch mAnswerWatch = null;

	// 最後に取得できた時刻と、その後の経過時間
	private bool mHasCache = false;
	private DateTime mCacheUtc = DateTime.MinValue;
	private System.Diagnostics.Stopwatch mCacheWatch = null;

	#region EL_Singleton implementation
	protected override void Initialize()
	{
	}
	#endregion

	/// <summary>
	/// NTPサーバーに問い合わせて現在時刻を取得する. 結果はメインスレッドで返す
	/// </summary>
	/// <param name="iHandler">(成功したか, 現在時刻UTC)</param>
	public void GetUtcNowFromNTP(Action<bool, DateTime> iHandler)
	{
		// Every handler waits in the list, null included; Update skips null ones.
		mHandlers.Add(iHandler);
		if (mIsQuerying) {
			return;
		}
		mIsQuerying = true;

		// The settings are copied so the thread works with fixed values even if the public fields
		// change meanwhile.
		string host = NtpHost;
		int port = NtpPort;
		int timeout = TimeoutMs;
		Thread thread = new Thread(() => query(host, port, timeout));
		thread.IsBackground = true;
		thread.Start();
	}

	/// <summary>
	/// 最後にNTPで取得した時刻と経過時間から現在時刻を返す. まだ取得していなければNTPサーバーに問い合わせる
	/// </summary>
	/// <param name="iHandler">(成功したか, 現在時刻UTC)</param>
	public void GetUtcNowFromCache(Action<bool, DateTime> iHandler)
	{
		if (mHasCache) {
			if (iHandler != null) {
				// Example: a cached 12:00:00.0 with 2.5 s elapsed returns 12:00:02.5.
				iHandler(true, mCacheUtc + mCacheWatch.Elapsed);
			}
			return;
		}
		GetUtcNowFromNTP(iHandler);
	}

	private void Update()
	{
		bool result;
		DateTime answerUtc;
		System.Diagnostics.Stopwatch answerWatch;
		lock (mLock) {
			// No answer yet, so the handlers keep waiting.
			if (!mIsAnswered) {
				return;
			}
			mIsAnswered = false;
			result = mAnswerResult;
			answerUtc = mAnswerUtc;
			answerWatch = mAnswerWatch;
		}
		// This is cleared before the handlers run, so a handler that asks again starts a fresh
		// query.
		mIsQuerying = false;

		// On failure utcNow stays at MinValue and any earlier cache is kept.
		DateTime utcNow = DateTime.MinValue;
		if (result) {
			mHasCache = true;
			mCacheUtc = answerUtc;
			mCacheWatch = answerWatch;
			utcNow = mCacheUtc + mCacheWatch.Elapsed;
		}
		Debug.Log("NTPManager : " + result + " " + utcNow.ToString("o"));

		// The list is swapped first, so handlers that request again land in the new list rather
		// than the one being iterated.
		List<Action<bool, DateTime>> handlers = mHandlers;
		mHandlers = new List<Action<bool, DateTime>>();
		foreach (Action<bool, DateTime> handler in handlers) {
			if (handler != null) {
				handler(result, utcNow);
			}
		}
	}

	/// <summary>
	/// SNTPの問い合わせ (問い合わせスレッドで実行)
	/// </summary>
	private void query(string iHost, int iPort, int iTimeoutMs)
	{
		bool result = false;
		DateTime utc = DateTime.MinValue;
		System.Diagnostics.Stopwatch watch = null;
		try {
			using (UdpClient client = new UdpClient()) {
				// A timeout throws and ends in the catch as a failure.
				client.Client.SendTimeout = iTimeoutMs;
				client.Client.ReceiveTimeout = iTimeoutMs;
				client.Connect(iHost, iPort);

				byte[] request = new byte[NTP_PACKET_SIZE];
				request[0] = NTP_CLIENT_REQUEST;
				client.Send(request, request.Length);

				IPEndPoint remote = null;
				byte[] answer = client.Receive(ref remote);
				watch = System.Diagnostics.Stopwatch.StartNew();

				// Answers shorter than 48 bytes, or whose low three bits are not mode 4 (server),
				// are rejected.
				if (answer.Length >= NTP_PACKET_SIZE && (answer[0] & 0x07) == NTP_MODE_SERVER) {
					ulong seconds = readUInt32(answer, NTP_TRANSMIT_TIMESTAMP);
					ulong fraction = readUInt32(answer, NTP_TRANSMIT_TIMESTAMP + 4);
					// Example: seconds 1 and fraction 2^31 give 10,000,000 + 5,000,000 =
					// 15,000,000 ticks, which is 1.5 s after the epoch.
					long ticks = (long)(seconds * TimeSpan.TicksPerSecond + ((fraction * TimeSpan.TicksPerSecond) >> 32));
					utc = sNtpEpoch.AddTicks(ticks);
					result = true;
				} else {
					Debug.Log("NTPManager invalid answer from " + iHost);
				}
			}
		} catch (Exception e) {
			Debug.Log("NTPManager Error: " + e.Message);
		}

		// This is written even on failure, so Update always ends the query and answers the waiting
		// handlers.
		lock (mLock) {
			mIsAnswered = true;
			mAnswerResult = result;
			mAnswerUtc = utc;
			mAnswerWatch = watch;
		}
	}

	private static ulong readUInt32(byte[] iBuffer, int iOffset)
	{
		// Big-endian: the byte at iOffset is the most significant.
		return ((ulong)iBuffer[iOffset] << 24) | ((ulong)iBuffer[iOffset + 1] << 16) | ((ulong)iBuffer[iOffset + 2] << 8) | (ulong)iBuffer[iOffset + 3];
	}
}

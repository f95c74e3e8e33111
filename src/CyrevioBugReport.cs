/*
 * Builds a bug report from in-app log entries and uploads it. SendBug runs a coroutine through
 * CoroutineV2, and the returned YieldInstruction can be yielded to wait for it. The coroutine
 * hides the Reporter overlay and waits for end of frame, renders the logs into HTML through the
 * templates, and posts form fields plus the HTML and a PNG screenshot to ReportPath. The outcome
 * goes to LastSendError and LastSuccessId, and the overlay is shown again afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UniLinq;

/// <summary>
/// 送出BugReport的工具
/// </summary>
public static class CyrevioBugReport
{
	public enum Project
	{
		SBM,PB
	}
		
	const string REPORT_PATH = "http://bugreport.example:8080/SBMobile/apps/SB/bug_report/report.php";

	/// <summary>
	/// The report address; the host setting points it at this machine.
	/// </summary>
	static string ReportPath
	{
		// Only the host part of the constant is substituted.
		get { return Config.HostOverride != null ? REPORT_PATH.Replace("bugreport.example", Config.HostOverride) : REPORT_PATH; }
	}

	/// <summary>
	/// Filled by string.Format with name, id, time, rows and screenshot file name, so any literal
	/// brace added here must be doubled.
	/// </summary>
	const string TMP_HTML = @"<html>
<head>
    <meta charset=""UTF-8""/>
    <title>Log</title>
    <script src=""https://code.jquery.com/jquery-2.2.0.min.js""></script>
    <script src=""https://static.example/report.js""></script>
    <link rel=""stylesheet"" href=""https://static.example/report.css"" type=""text/css"">
</head>
<body>
	<div id=""root"">
		<div id=""report"">
			<table id=""topbar"">
				<tr>
					<td><input value=""log"" type=""checkbox"" checked/><img src=""https://static.example/log.png""/></td>
					<td><input value=""warn"" type=""checkbox"" checked/><img src=""https://static.example/warn.png""/></td>
					<td><input value=""error"" type=""checkbox"" checked/><img src=""https://static.example/error.png""/></td>
					<td>&nbsp&nbsp&nbsp[回報人] {0}({1})&nbsp&nbsp&nbsp[回報時間] {2}</td>
				</tr>
			</table>
			<div id=""detail"">
				<table>{3}</table>
			</div>
			<div id=""stack"">
				<div id=""stackcontent""></div>
			</div>
		</div>
		<div id=""screenshot"">
			<img src=""{4}""/>
		</div>
	</div>
</body>
</html>";

	/// <summary>
	/// The first argument fills the row id, so the selected log's row gets the id "occurred"; the
	/// second argument fills the class with the log level.
	/// </summary>
	const string TMP_TR = @"<tr id=""{0}"" class=""{1}""><td>{2}<div>{3}</div></td></tr>";

	/// <summary>
	/// 最後的錯誤訊息
	/// </summary>
	public static string LastSendError { get; private set; }

	/// <summary>
	/// 上次成功回報的id
	/// </summary>
	public static int LastSuccessId { get; private set; }

	/// <summary>
	/// 送出Bug
	/// </summary>
	public static YieldInstruction SendBug(Project project,string name,string id,Reporter.Log selectedLog,IList<Reporter.Log> logs)
	{
		return CoroutineV2.StartCoroutine(InnerSendBug(project, name, id, selectedLog, logs));
	}

	private static IEnumerator InnerSendBug(Project project, string name, string id, Reporter.Log selectedLog, IList<Reporter.Log> logs)
	{
		Reporter.Instance.show = false;
		// ReadPixels reads the frame buffer, which is complete only at end of frame. Hiding the
		// overlay first keeps it out of the screenshot.
		yield return new WaitForEndOfFrame();
		var trs = logs.Select(r => {
			var cls = r == selectedLog ? "occurred" : "";

			string lType = "log";
			// Error, Assert and Exception become "error", Warning becomes "warn" and anything else
			// stays "log", matching the topbar checkbox values.
			switch (r.logType)
			{
				case Reporter._LogType.Error:
				case Reporter._LogType.Assert:
				case Reporter._LogType.Exception:
					lType = "error";
					break;
				case Reporter._LogType.Warning:
					lType = "warn";
					break;
			}

			// Escaping comes before the <br> insertion so that the inserted tags stay markup.
			var header = EscapeHtml(r.condition).Replace("\n", "<br>");
			var details = string.Format("{0}<br>{1}", header, EscapeHtml(r.stacktrace).Replace("\n","<br>"));

			return string.Format(TMP_TR, cls, lType, header, details);
		});

		// The lazy row query is evaluated here. Name and id are escaped for the HTML only; the
		// form fields get them raw.
		string html = string.Format(TMP_HTML, EscapeHtml(name), EscapeHtml(id), DateTime.Now, trs.ToArray().ExJoin(string.Empty), "screenshot.png");
		WWWForm form = new WWWForm ();
		form.AddField ("project", project.ToString().ToLower());
		form.AddField ("name", name);
		form.AddField ("account", id);
		form.AddField ("bug", "");
		form.AddField ("content", selectedLog.condition);
		form.AddBinaryData ("files[0]", Encoding.UTF8.GetBytes(html), "details.html", "application/octet-stream");
		form.AddBinaryData ("files[1]", ScreenShot(), "screenshot.png", "image/png");

		WWW www = new WWW (ReportPath,form);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			LastSendError = null;
			// The response body is parsed as the report id, and Convert.ToInt32 throws if it is
			// not numeric.
			LastSuccessId = Convert.ToInt32(www.text);
		}
		else
		{
			LastSendError = www.error;
			LastSuccessId = 0;
		}

		Reporter.Instance.show = true;
	}

	private static byte[] ScreenShot()
	{
		int width = Screen.width;
		int height = Screen.height;
		// The texture is full screen, RGB24 and without mipmaps. It is destroyed after encoding so
		// that only the PNG bytes remain.
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		byte[] bytes = texture.EncodeToPNG();
		UnityEngine.Object.Destroy(texture);
		return bytes;
	}

	private static string EscapeHtml(string s)
	{
		// Null passes through unchanged.
		if (s == null)
			return s;
		return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
	}
}

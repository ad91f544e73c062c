/*
 * Runs an external updater executable that sits beside the application. CheckUpdate launches it
 * hidden with check-only arguments, blocks until it exits and stores its exit code as an
 * UpdateCondition. ExecuteUpdate launches it in a normal window only if the last check found an
 * update, then quits the application, so CheckUpdate must run first.
 */
using UnityEngine;
using System.IO;
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Application = UnityEngine.Application;
using Debug = UnityEngine.Debug;

public class UpdateCheck : SingletonBase<UpdateCheck>
{
	public enum UpdateCondition
	{
		/// <summary>
		/// These values are read straight from the exit code by a cast, so an exit code of 2 gives
		/// UpdateAvailable.
		/// </summary>
		NoUpdate = 0,
		Error,
		UpdateAvailable,
		NotExistUpdator
	}

	UpdateCondition _update;

	public static string _updatorName = "wyUpdate.exe";

	public UpdateCondition Update
	{
		get{ return _update; }
	}

	public static string FullPath
	{
		// StartupPath is the folder that holds the running executable.
		get{ return Path.Combine(System.Windows.Forms.Application.StartupPath, UpdateCheck._updatorName); }
	}

	public void CheckUpdate()
	{
		if(File.Exists (FullPath) == false)
		{
			Debug.Log ("Update file is missing." );
			_update = UpdateCondition.NotExistUpdator;
			return;
		}

		try
		{
			Process process = new Process();
			process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			process.StartInfo.CreateNoWindow = true;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.FileName = FullPath;
			process.StartInfo.Arguments =  "/quickcheck /justcheck /noerr";
			
			process.EnableRaisingEvents = true;
			process.Start();
			// WaitForExit blocks the calling thread until the check ends.
			process.WaitForExit();
			
			int exitCode = process.ExitCode;
			process.Dispose();
			Debug.Log ("ExitCode : " + exitCode);
			
			_update = (UpdateCondition)exitCode;
		}
		catch(Exception e)
		{
			Debug.Log (e);
			// Any failure while launching or reading the process is recorded as Error.
			_update = UpdateCondition.Error;
		}
	}

	public void ExecuteUpdate()
	{
		if(File.Exists (FullPath) == false)
		{
			Debug.Log ("Update file is missing." );
			_update = UpdateCondition.NotExistUpdator;
			return;
		}

		if( _update == UpdateCondition.UpdateAvailable )
		{
			try
			{
				Process process = new Process();
				process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.FileName = FullPath;
				
				process.EnableRaisingEvents = true;
				process.Start();

				GUIMainBase.Instance.allowQuitting = true;
				Application.Quit();			
			}
			catch(Exception e)
			{
				Debug.LogError (e);
			}
		}
	}
}

/*
 * Returns the source path, file name or line number of whoever called these helpers. Frame 1 is
 * that caller, and the file and line are filled only when debug symbols exist.
 */
using UnityEngine;
using System.Diagnostics;
using System.IO;

public class BCUtil : MonoBehaviour{
	public static string getSrcPathFileName(){
		StackFrame stackFrame = new StackFrame(1, true);
		return stackFrame.GetFileName();
	}
	
	public static string getSrcFileName(){
		StackFrame stackFrame = new StackFrame(1, true);
		return Path.GetFileName(stackFrame.GetFileName());
	}
	
	public static int getSrcLineNum(){
		StackFrame stackFrame = new StackFrame(1, true);
		return stackFrame.GetFileLineNumber();
	}
}

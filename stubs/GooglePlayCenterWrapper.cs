// Stand-in for the sign-in service: reports the sign-in on standard output.
using System;

public class GooglePlayCenterWrapper
{
	static readonly GooglePlayCenterWrapper instance = new GooglePlayCenterWrapper();

	public static GooglePlayCenterWrapper Instance() { return instance; }
	public static void beginSignIn() { Console.WriteLine("sign-in started"); }
}

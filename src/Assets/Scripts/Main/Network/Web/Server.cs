using System;

// Which web server WebService talks to.
public enum Server
{
	DeveloperLocal,
	AWSTest,
	AWSLive
}

using System;

/// <summary>
/// A singleton that the splash screen initialises in order; Init must call done when its loading is
/// finished.
/// </summary>
public interface IInitCallBack
{
	void Init(Action done);
}

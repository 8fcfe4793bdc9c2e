/// <summary>
/// Error kinds; InternetIsRequired is the only value.
/// </summary>
public enum ErrorType {
	InternetIsRequired
}

/// <summary>
/// Abstract service that reads configuration values by id, with typed overloads returning success
/// and the value.
/// </summary>
public abstract class CConfigurationServer : CService<CConfigurationServer>
{
	public abstract bool GetValue(string id, out string value);
	public abstract bool GetValue(string id, out int value);
	public abstract bool GetValue(string id, out float value);
	public abstract bool GetValue(string id, out bool value);
}

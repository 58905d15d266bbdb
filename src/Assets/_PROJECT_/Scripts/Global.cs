/// <summary>
/// Empty class with only a parameterless constructor.
/// </summary>
public class Global
{
	public Global ()
	{
	}
}

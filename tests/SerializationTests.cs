/*
 * Checks that a command written to text is rebuilt from its type name, and that an unknown type
 * name yields null.
 */
using Xunit;

public class SerializationTests
{
	[Fact]
	public void CommandIsReadBackByItsTypeName()
	{
		LaunchLevelCommand command = (LaunchLevelCommand)Serialization.FromString("LaunchLevelCommand", Serialization.ToString(new LaunchLevelCommand { Level = "level4" }));
		Assert.Equal("level4", command.Level);
		Assert.Null(Serialization.FromString("NoSuchCommand", "<NoSuchCommand />"));
	}
}

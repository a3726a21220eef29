/*
 * Choices for how the CSV reader treats an empty line.
 */
namespace Mono.Csv
{
	public enum EmptyLineBehavior
	{
		NoColumns = 0,
		EmptyColumn = 1,
		Ignore = 2,
		EndOfFile = 3
	}
}

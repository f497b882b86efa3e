/*
 * Lets an object expose the LanguageSourceData it holds, for reading and writing.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILanguageSource
	{
		LanguageSourceData	SourceData { get; set; }
	}
}

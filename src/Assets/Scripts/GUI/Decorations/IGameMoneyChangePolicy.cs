/*
 * Declares how a money value is input, parsed, stepped up or down, read and formatted, and signals
 * refresh and change.
 */
using System;

namespace AssemblyCSharp
{
	public interface IGameMoneyChangePolicy {
		decimal Input(decimal input);
		bool TryParseString(string value, out decimal res);
		decimal Add();
		decimal Decrease();
		decimal GetValue();
		event Action RefreshRequired;
		event Action Changed;
		string ValueToString(decimal value);
	}
}

namespace Zentafen.UIBase;

/// <summary>
/// What a text box accepts; the edit views choose their input checks by it.
/// </summary>
public enum TextBoxMaskType
{
	Any,
	Default,
	Standard,
	Text,
	String,
	KnownCharacters,
	KnownCharactersCaseInsensitive,
	Numerical,
	PositiveNumerical,
	Number,
	OnlyNumbers,
	Integer,
	Short,
	Decimal,
	Double,
	RealNumber
}

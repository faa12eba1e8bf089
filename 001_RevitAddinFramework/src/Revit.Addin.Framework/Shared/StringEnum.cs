namespace Dto.Shared;

public abstract class StringEnum(string value)
{
    public string Value { get; } = value;

    public override bool Equals(object obj) => obj is StringEnum other && other.GetType() == GetType() && other.Value == Value;

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value;

    public static implicit operator string(StringEnum stringEnum) => stringEnum.Value;
}

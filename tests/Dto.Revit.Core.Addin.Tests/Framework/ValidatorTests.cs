/*
 * Checks the framework's AbstractValidator through PaintValidator. Rules are built with RuleFor
 * and Must and labelled with an error code, a message and allowed values, and each broken rule
 * yields a ValidationFailure. Color is a StringEnum, and the passing case uses a fresh
 * Color("red"), so Equals must compare by value, not by instance.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Addin.Framework.Validations;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Tests.Framework;

public sealed class ValidatorTests
{
    public sealed class Color(string value) : StringEnum(value)
    {
        public static Color Red => new("red");
        public static Color Blue => new("blue");
    }

    public sealed class Paint : IRequest<object>
    {
        public string Name { get; set; } = "";
        public List<Color> Colors { get; set; } = [];
    }

    private sealed class PaintValidator : AbstractValidator<Paint>
    {
        public PaintValidator(string errorCode)
        {
            // The name rule takes its code from the constructor, and Failures supplies an empty
            // one by default.
            RuleFor(p => p.Name).Must(name => !string.IsNullOrWhiteSpace(name)).WithErrorCode(errorCode);
            RuleFor(p => p.Colors)
                .Must(colors => colors.All(c => c.Equals(Color.Red) || c.Equals(Color.Blue)))
                .WithErrorCode("invalid_color")
                .WithMessage("Invalid color!")
                .WithAllowedValues([Color.Red, Color.Blue]);
        }
    }

    private static ValidationFailure[] Failures(Paint paint, string nameErrorCode = "") =>
        new PaintValidator(nameErrorCode).Validate(paint).SelectMany(result => result.Errors).ToArray();

    [Fact]
    public void A_valid_request_has_no_failures()
    {
        Assert.Empty(Failures(new Paint { Name = "wall", Colors = [new Color("red")] }));
    }

    [Fact]
    public void A_failed_rule_gives_its_code_message_and_allowed_values()
    {
        // Only the color rule fails, so exactly one failure is expected. ToString appends the
        // allowed values, in the order given, to the message.
        ValidationFailure failure = Assert.Single(Failures(new Paint { Name = "wall", Colors = [new Color("green")] }));

        Assert.Equal("invalid_color", failure.ErrorCode);
        Assert.Equal("Invalid color! Allowed values: red, blue.", failure.ToString());
    }
}

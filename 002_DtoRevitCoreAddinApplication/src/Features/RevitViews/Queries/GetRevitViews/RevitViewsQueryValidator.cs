/*
 * Rejects a RevitViewsQuery whose Select holds any type other than DetailView or DraftingView.
 * Except removes the allowed types and the rule passes only if nothing is left, so an empty Select
 * also passes. A failure reports the InvalidSelect code and message and lists the allowed values.
 */
using System.Collections.Generic;
using System.Linq;
using Dto.Revit.Addin.Framework.Validations;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Domain.RevitViews;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews
{
    internal sealed class RevitViewsQueryValidator : AbstractValidator<RevitViewsQuery>
    {
        private readonly List<RevitViewType> allowedSelectFields = 
        [
            RevitViewType.DetailView, 
            RevitViewType.DraftingView
        ];
        
        public RevitViewsQueryValidator()
        {
            RuleFor(c => c.Select)
                .Must(select => select.Except(allowedSelectFields).IsNullOrEmpty())
                .WithErrorCode(CommonErrorCodes.InvalidSelect)
                .WithMessage(CommonErrorCodes.InvalidSelectMessage)
                .WithAllowedValues(allowedSelectFields);
        }
    }
}

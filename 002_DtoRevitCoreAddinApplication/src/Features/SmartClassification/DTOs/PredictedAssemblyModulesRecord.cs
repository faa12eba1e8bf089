/*
 * Pairs an optional inner and an optional outer SupportedAssemblyModule as an immutable prediction
 * with value equality. The static factories build each of the four combinations of present and
 * absent modules. IsEmpty reports the case where both are absent.
 */
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs
{
    public sealed class PredictedAssemblyModules
    {
        public SupportedAssemblyModule? Inner { get; }
        public SupportedAssemblyModule? Outer { get; }
        public PredictedAssemblyModules(SupportedAssemblyModule? inner, SupportedAssemblyModule? outer)
        {
            Inner = inner;
            Outer = outer;
        }
        /// <summary>
        /// Two predictions are equal when Inner matches Inner and Outer matches Outer, with null
        /// matching only null. Non-null sides defer to SupportedAssemblyModule.Equals. For example,
        /// WithInner(a) equals another WithInner(a) but not WithOuter(a).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not PredictedAssemblyModules other)
            {
                return false;
            }

            if (Inner == null)
            {
                if (other.Inner != null)
                {
                    return false;
                }
            }
            else if (!Inner.Equals(other.Inner))
            {
                return false;
            }

            if (Outer == null)
            {
                if (other.Outer != null)
                {
                    return false;
                }
            }
            else if (!Outer.Equals(other.Outer))
            {
                return false;
            }

            return true;
        }
        
        public override int GetHashCode()
        {
            // XOR of the two side hashes, with null counting as 0. Swapping Inner and Outer gives
            // the same hash, and Equals still tells the two apart, as with WithInner(a) and
            // WithOuter(a).
            return (Inner?.GetHashCode() ?? 0) ^ (Outer?.GetHashCode() ?? 0);
        }

        public bool IsEmpty()
        {
            return Inner == null && Outer == null;
        }

        public static PredictedAssemblyModules EmptyModules()
        {
            return new PredictedAssemblyModules(null, null);
        }

        public static PredictedAssemblyModules WithInner(SupportedAssemblyModule inner)
        {
            return new PredictedAssemblyModules(inner, null);
        }

        public static PredictedAssemblyModules WithOuter(SupportedAssemblyModule outer)
        {
            return new PredictedAssemblyModules(null, outer);
        }

        public static PredictedAssemblyModules WithInnerAndOuter(SupportedAssemblyModule inner, SupportedAssemblyModule outer)
        {
            return new PredictedAssemblyModules(inner, outer);
        }
    }
}

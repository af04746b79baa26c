namespace Honeywell.Style.Extensions
{
    /// <summary>
    /// Used to check property values against strings via intellisense
    /// </summary>
    /// <typeparam name="T">Inferred object type</typeparam>
    public class PropertyNameValidator<T> where T : class, new()
    {
        /// <summary>
        /// Returns a new default instance, so property names can be taken with nameof or an
        /// expression against a real object. T must have a public parameterless constructor.
        /// </summary>
        public static T GetPropertyName()
        {
            return new T();
        }
    }
}

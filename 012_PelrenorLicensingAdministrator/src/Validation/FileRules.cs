/*
 * Supplies a static DataAnnotations validator that rejects a member's value when it is null or
 * names no existing file, with the file check going through a replaceable wrapper.
 */
namespace Pelrenor.Licensing.Administrator.Validation {
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using Pelrenor.ApplicationFramework.Interfaces;
    using Pelrenor.ApplicationFramework.SystemWrapper;
    using Pelrenor.Licensing.Administrator;

    public static class FileRules {
        /// <summary>
        /// Set by the static constructor and shared by every call, so assigning another IFile
        /// changes how existence is checked everywhere.
        /// </summary>
        public static IFile File { get; set; }

        static FileRules() {
            File = new FileWrap();
        }

        public static ValidationResult ValidateFileExists(object value, ValidationContext validationContext) {
            if (value == null) {
                return new ValidationResult(ModuleResources.ErrorInvalidFileName, Enumerable.Repeat(validationContext.MemberName, 1));
            }

            string filename = value.ToString();

            if (!File.Exists(filename)) {
                return new ValidationResult(ModuleResources.ErrorFileNotFound, Enumerable.Repeat(validationContext.MemberName, 1));
            }

            return ValidationResult.Success;
        }
    }
}

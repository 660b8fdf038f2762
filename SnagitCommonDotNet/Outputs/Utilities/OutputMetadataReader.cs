/*
 * Reads metadata from an output package's DLLs with Mono.Cecil, which inspects their types and
 * attributes without loading them. The constructor lists the top-level DLLs in the directory and
 * verifies the package immediately. Construction itself therefore throws
 * IncompatibleOutputException or InvalidOutputException for an unsuitable folder. GetOutputId and
 * GetMainOutputDllPath then search that same DLL list and return the first match, in the order
 * Directory.GetFiles gives.
 */
using System;
using System.IO;
using Mono.Cecil;
using ObsaDex.ExtensibilityFramework;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs.Utilities
{
    internal class OutputMetadataReader
    {
        private readonly string[] _dlls;

        public OutputMetadataReader(string outputDirectory)
        {
             // Subfolders are not searched, and a folder with no DLLs makes the verification throw
             // InvalidOutputException.
             _dlls = Directory.GetFiles(outputDirectory, "*.dll",
                   SearchOption.TopDirectoryOnly);

            VerifyOutputPackage();
        }

        private void VerifyOutputPackage()
        {
            // The first FeatureMetadataAttribute string found must equal this exact value; a
            // different value is rejected even if a later DLL holds the expected one.
            if (GetArchitectureVersion() != "0.10.0.1")
            {
                throw new IncompatibleOutputException();
            }
        }

        public string GetOutputId()
        {
            foreach (var dll in _dlls)
            {
                // Takes the first constructor argument of the first OutputMetadataAttribute found.
                // DLLs without that attribute, or with an empty argument, are passed over.
                var id = GetAttributeConstructorParameterIfExists(dll, typeof(OutputMetadataAttribute), 0);
                if (!string.IsNullOrEmpty(id))
                {
                    return id;
                }
            }
            throw new InvalidOutputException();
        }

        private string GetArchitectureVersion()
        {
            foreach (var dll in _dlls)
            {
                var version = GetAttributeConstructorParameterIfExists(dll, typeof(FeatureMetadataAttribute), 0);
                if (!string.IsNullOrEmpty(version))
                {
                    return version;
                }
            }
            throw new InvalidOutputException();
        }

        public string GetMainOutputDllPath()
        {
            // For each dll located in the package, if it extends the output base class then that is the main dll
            foreach (string dll in _dlls)
            {
                // InMemory reads the whole file into memory, so the DLL is not held open after the
                // check.
                var module = AssemblyDefinition.ReadAssembly(dll, new ReaderParameters { InMemory = true })?.MainModule;
                if (module != null)
                {
                    var customTypes = module.GetTypes();
                    foreach (var customType in customTypes)
                    {
                        // Only the simple name of the direct base type is compared. Any type whose
                        // immediate base is named ObsaDexOutput counts, whatever its namespace,
                        // and a type that derives from it through an intermediate class does not.
                        if (customType != null && customType.BaseType?.Name == typeof(ObsaDexOutput).Name)
                        {
                            return dll;
                        }
                    }
                }
            }
            throw new InvalidOutputException();
        }

        /// <summary>
        /// Scans every type in the main module and returns the constructor argument at the given
        /// index of the first attribute whose full type name matches. The comparison uses names
        /// because Cecil's type references are not runtime Type objects.
        /// </summary>
        private static string GetAttributeConstructorParameterIfExists(string filePath, Type attributeType,
            int parameterConstructorIdx)
        {
            var module = AssemblyDefinition.ReadAssembly(filePath, new ReaderParameters { InMemory = true })?.MainModule;
            if (module != null)
            {
                var customTypes = module.GetTypes();
                foreach (var customType in customTypes)
                {
                    foreach (var customAttribute in customType.CustomAttributes)
                    {
                        if (customAttribute?.AttributeType?.FullName == attributeType.FullName)
                        {
                            try
                            {
                                // An index past the attribute's argument list yields an empty
                                // string, which callers treat the same as a missing attribute.
                                var desiredAttributeParam = customAttribute.ConstructorArguments[parameterConstructorIdx];
                                return (string)desiredAttributeParam.Value;
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                return string.Empty;
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

    }
}

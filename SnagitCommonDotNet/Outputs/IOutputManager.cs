/*
 * Looks up outputs by id, exposes the OutputsViewModel, and refreshes or commits the registry
 * output options.
 */
namespace SnagitCommonDotNet.Outputs
{
	public interface IOutputManager
	{
		OutputsViewModel ViewModel { get; }
		string GetNameById(string id);
		OutputViewModel GetOutputVmById(string id);
        bool IdSupportsDocType(string id, DocumentShareType docType);
        void RefreshRegistryOutputOptions();
        void CommitRegistryOutputOptions();
	}
}

/*
 * Records whether an item's processing succeeded and what to do on failure: return null, keep the
 * current state or continue processing.
 */
namespace LanmeNo.Common.Processing.SingleItem {
    public interface IProcessingResult {
        ItemProcessingResult ProcessingResult { get; set; }
        OnFailureProcessingStep OnFailureStep { get; set; }
    }
    public enum ItemProcessingResult { Success, Failure }
    public enum OnFailureProcessingStep { ReturnNull, CurrentState, ContinueProcessing }
}

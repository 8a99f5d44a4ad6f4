//Where a post to a social network has got to
public enum ShareStatus {
	shareNotInProgress,
	showingOptions,
	shareInProgress,
	shareComplete,
	shareFailed
}

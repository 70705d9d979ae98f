namespace Lanbenex.Creative.VideoRecording
{
	/// <summary>
	/// A part of the creative video recording overlay. Not a MonoBehaviour: the owning CreativeVideoRecording
	/// initializes it and forwards Update and LateUpdate to it.
	/// </summary>
	public abstract class ComponentBase
	{
		protected CreativeVideoRecording owner;

		protected VideoRecordingSettings settings;

		public void Initialize(CreativeVideoRecording owner, VideoRecordingSettings settings)
		{
			this.owner = owner;
			this.settings = settings;
			OnInitialize();
		}

		protected abstract void OnInitialize();

		public virtual void Update()
		{
		}

		public virtual void LateUpdate()
		{
		}
	}
}

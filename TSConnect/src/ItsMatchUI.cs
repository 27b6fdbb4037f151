namespace TSConnect
{
	/// <summary>
	/// Outcome of one doGUI call; anything but OK or Cancel means the dialog returned before
	/// closing.
	/// </summary>
	public enum tsMatchUIResult
	{
		Manual_Alignment, Preview, Property_Change,
		OK, Cancel, Nothing
	};

	public interface ItsMatchUI
	{
		int num_refinement_steps { get; set; }
		bool use_doc_tolerance { get; set; }
		double refinement_tolerance { get; set; }
		int match_quality { get; set; }
		bool use_arclength { get; set; }
		bool use_refinement { get; set; }
		bool use_propagation { get; set; }
		double width_of_propagation { get; set; }
		int propagation_fn { get; set; }
		double tangent_scale { get; set; }
		double curv_param_weight { get; set; }
		/// <summary>
		/// The highest continuity the dialog offers: 0 for G0 only, 1 up to G1, 2 up to G2.
		/// </summary>
		int c_available_match_quality { get; set; }

		tsMatchUIResult doGUI();
	}
}

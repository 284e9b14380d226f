/*
 * Maps a tracker item's action button type to its caption and to one of two shared color styles,
 * Green or Blue.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Groups.Steps;

public static class ActionButtonTypeExtensions
{
	/// <summary>
	/// Both certificate types share the "Download" caption; Nothing and any unlisted value get an
	/// empty string.
	/// </summary>
	public static string GetTitle(this TrackerItemViewModel.ActionButtonType actionButtonType) => actionButtonType switch
	{
		TrackerItemViewModel.ActionButtonType.Resume => "Resume",
		TrackerItemViewModel.ActionButtonType.Take => "Take Exam",
		TrackerItemViewModel.ActionButtonType.TryAgain => "Try Again",
		TrackerItemViewModel.ActionButtonType.Review => "Review",
		TrackerItemViewModel.ActionButtonType.TakeSurvey => "Take Survey",
		TrackerItemViewModel.ActionButtonType.DownloadCertificate
			or TrackerItemViewModel.ActionButtonType.CertificateDownloaded => "Download",
		_ => string.Empty
	};
}

public record TrackerActionButtonStyle
{
	public Color Background { get; set; }
	public Color ImageColor { get; set; }
	public Color Text { get; set; }

	/// <summary>
	/// Only CertificateDownloaded and Review resolve to Blue; every other type, including Nothing
	/// and unlisted ones, gets Green. The same instances are returned on each call, so setting a
	/// property on a result changes it for all callers.
	/// </summary>
	public static TrackerActionButtonStyle Resolve(TrackerItemViewModel.ActionButtonType type)
	{
		return type switch
		{
			TrackerItemViewModel.ActionButtonType.TakeSurvey => Green,
			TrackerItemViewModel.ActionButtonType.CertificateDownloaded => Blue,
			TrackerItemViewModel.ActionButtonType.DownloadCertificate => Green,
			TrackerItemViewModel.ActionButtonType.Resume => Green,
			TrackerItemViewModel.ActionButtonType.Take => Green,
			TrackerItemViewModel.ActionButtonType.TryAgain => Green,
			TrackerItemViewModel.ActionButtonType.Review => Blue,
			TrackerItemViewModel.ActionButtonType.Nothing => Green,
			_ => Green
		};
	}

	/// <summary>
	/// Created once when the type is first used; Resolve hands out this instance itself rather than
	/// a copy.
	/// </summary>
	public static TrackerActionButtonStyle Blue { get; } = new TrackerActionButtonStyle
	{
		Background = "#F9F9F9".ToColor(),
		ImageColor = "#7DA2DD".ToColor(),
		Text = "#7DA2DD".ToColor()
	};

	public static TrackerActionButtonStyle Green { get; } = new TrackerActionButtonStyle
	{
		Background = "#78c96b".ToColor(),
		ImageColor = ColorGuide.White,
		Text = ColorGuide.White
	};
}

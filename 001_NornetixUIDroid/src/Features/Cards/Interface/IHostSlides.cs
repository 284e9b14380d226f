using System;
using Nornetix.Core.Presentation.Cards.Slider;

namespace Nornetix.UI.Droid.Features.Cards.Interface;

/// <summary>
/// A fragment hosting card pages: it holds the slides and tells its handlers whenever slides are
/// bound.
/// </summary>
public interface IHostSlides
{
    CardSlides? Slides { get; }

    void AddSlidesBindingHandler(Action<CardSlides?> handler);

    void RemoveSlidesBindingHandler(Action<CardSlides?> handler);
}

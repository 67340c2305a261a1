/*
 * Fills this resource dictionary with styles, converters, data templates and template selectors.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages.XAMLResources
{
	public partial class PropertyDataTemplates : Xamarin.Forms.ResourceDictionary
	{
		public PropertyDataTemplates()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Templates must exist before the selectors, which reference those same template
		/// instances.
		/// </summary>
		private void InitializeComponent()
		{
			var buttonStyle = new Style(typeof(Button));
			buttonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.Black });
			buttonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 3 });
			buttonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 3d });
			Add("buttonStyle", buttonStyle);

			var layoutPropStyle = new Style(typeof(StackLayout));
			layoutPropStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
			layoutPropStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6d, 3d, 6d, 3d) });
			layoutPropStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
			layoutPropStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			Add("LayoutPropStyle", layoutPropStyle);

			var labelPropStyle = new Style(typeof(Label));
			labelPropStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
			labelPropStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			Add("LabelPropStyle", labelPropStyle);

			var labelTemplateStyle = new Style(typeof(Label));
			labelTemplateStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
			labelTemplateStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			Add("LabelTemplateStyle", labelTemplateStyle);

			var entryPropStyle = new Style(typeof(Entry));
			entryPropStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 15d });
			entryPropStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
			entryPropStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			Add("EntryPropStyle", entryPropStyle);

			var pickerPropStyle = new Style(typeof(Picker));
			pickerPropStyle.Setters.Add(new Setter { Property = Picker.FontSizeProperty, Value = 15d });
			pickerPropStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
			pickerPropStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			Add("PickerPropStyle", pickerPropStyle);

			var buttonPropStyle = new Style(typeof(Button));
			buttonPropStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 15d });
			buttonPropStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			buttonPropStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
			Add("ButtonPropStyle", buttonPropStyle);

			Add("TextboxConverter", new TextboxConverter());
			Add("NumberboxConverter", new NumberboxConverter());
			Add("DoubleboxConverter", new DoubleboxConverter());
			Add("FloatboxConverter", new FloatboxConverter());
			Add("FloatCheckConverter", new FloatCheckConverter());
			Add("SliderConverter", new SliderConverter());
			Add("PickerConverter", new PickerConverter());
			Add("ColorConverter", new ColorConverter());
			Add("CheckboxConverter", new CheckboxConverter());
			Add("CheckboxModeConverter", new CheckboxModeConverter());
			Add("ImageConverter", new ImageConverter());
			Add("InverseBooleanConverter", new InverseBooleanConverter());

			var blEmptyTemplate = new DataTemplate(LoadBlEmptyTemplate);
			Add("blEmptyTemplate", blEmptyTemplate);
			var blBoolTemplate = new DataTemplate(LoadBlBoolTemplate);
			Add("blBoolTemplate", blBoolTemplate);
			var blTextTemplate = new DataTemplate(LoadBlTextTemplate);
			Add("blTextTemplate", blTextTemplate);
			var blLabelTemplate = new DataTemplate(LoadBlLabelTemplate);
			Add("blLabelTemplate", blLabelTemplate);
			var blIntTemplate = new DataTemplate(LoadBlIntTemplate);
			Add("blIntTemplate", blIntTemplate);
			var blBtnTemplate = new DataTemplate(LoadBlBtnTemplate);
			Add("blBtnTemplate", blBtnTemplate);
			var blColorTemplate = new DataTemplate(LoadBlColorTemplate);
			Add("blColorTemplate", blColorTemplate);
			var blComboTemplate = new DataTemplate(LoadBlComboTemplate);
			Add("blComboTemplate", blComboTemplate);
			var blFloatTemplate = new DataTemplate(LoadBlFloatTemplate);
			Add("blFloatTemplate", blFloatTemplate);
			var blDoubleTemplate = new DataTemplate(LoadBlDoubleTemplate);
			Add("blDoubleTemplate", blDoubleTemplate);
			var blSliderTemplate = new DataTemplate(LoadBlSliderTemplate);
			Add("blSliderTemplate", blSliderTemplate);
			var blNumericUpDownTemplate = new DataTemplate(LoadBlNumericUpDownTemplate);
			Add("blNumericUpDownTemplate", blNumericUpDownTemplate);
			var blDrawTemplate = new DataTemplate(LoadBlDrawTemplate);
			Add("blDrawTemplate", blDrawTemplate);

			var emptyTemplate = new DataTemplate(LoadEmptyTemplate);
			Add("emptyTemplate", emptyTemplate);
			var boolTemplate = new DataTemplate(LoadBoolTemplate);
			Add("boolTemplate", boolTemplate);
			var textTemplate = new DataTemplate(LoadTextTemplate);
			Add("textTemplate", textTemplate);
			var labelTemplate = new DataTemplate(LoadLabelTemplate);
			Add("labelTemplate", labelTemplate);
			var intTemplate = new DataTemplate(LoadIntTemplate);
			Add("intTemplate", intTemplate);
			var btnTemplate = new DataTemplate(LoadBtnTemplate);
			Add("btnTemplate", btnTemplate);
			var colorTemplate = new DataTemplate(LoadColorTemplate);
			Add("colorTemplate", colorTemplate);
			var comboTemplate = new DataTemplate(LoadComboTemplate);
			Add("comboTemplate", comboTemplate);
			var floatTemplate = new DataTemplate(LoadFloatTemplate);
			Add("floatTemplate", floatTemplate);
			var doubleTemplate = new DataTemplate(LoadDoubleTemplate);
			Add("doubleTemplate", doubleTemplate);
			var sliderTemplate = new DataTemplate(LoadSliderTemplate);
			Add("sliderTemplate", sliderTemplate);
			var numericUpDownTemplate = new DataTemplate(LoadNumericUpDownTemplate);
			Add("numericUpDownTemplate", numericUpDownTemplate);
			var drawTemplate = new DataTemplate(LoadDrawTemplate);
			Add("drawTemplate", drawTemplate);

			var standardTemplate = new DataTemplate(LoadStandardTemplate);
			Add("StandardTemplate", standardTemplate);
			var onlyIconTemplate = new DataTemplate(LoadOnlyIconTemplate);
			Add("OnlyIconTemplate", onlyIconTemplate);
			var standardTemplateUnavailable = new DataTemplate(LoadStandardTemplateUnavailable);
			Add("StandardTemplateUnavailable", standardTemplateUnavailable);
			var infoText = new DataTemplate(LoadInfoText);
			Add("InfoText", infoText);

			var templateSelector = new TemplateSelector
			{
				StandardTemplate = standardTemplate,
				OnlyIcon = onlyIconTemplate,
				StandardTemplateUnavailable = standardTemplateUnavailable,
				InfoText = infoText
			};
			Add("TemplateSelector", templateSelector);

			var typeDataTemplateSelector = new TypeDataTemplateSelector
			{
				BoolTemplate = boolTemplate,
				TextTemplate = textTemplate,
				LabelTemplate = labelTemplate,
				IntTemplate = intTemplate,
				ComboTemplate = comboTemplate,
				BtnTemplate = btnTemplate,
				DoubleTemplate = doubleTemplate,
				FloatTemplate = floatTemplate,
				ColorPickerTemplate = colorTemplate,
				SliderTemplate = sliderTemplate,
				NumericUpDownTemplate = numericUpDownTemplate,
				EmptyTemplate = emptyTemplate,
				DrawTemplate = drawTemplate
			};
			Add("typeDataTemplateSelector", typeDataTemplateSelector);

			var blDataTemplateSelector = new BLDataTemplateSelector
			{
				BoolTemplate = blBoolTemplate,
				TextTemplate = blTextTemplate,
				LabelTemplate = blLabelTemplate,
				IntTemplate = blIntTemplate,
				ComboTemplate = blComboTemplate,
				BtnTemplate = blBtnTemplate,
				DoubleTemplate = blDoubleTemplate,
				FloatTemplate = blFloatTemplate,
				ColorPickerTemplate = blColorTemplate,
				SliderTemplate = blSliderTemplate,
				NumericUpDownTemplate = blNumericUpDownTemplate,
				DrawTemplate = blDrawTemplate,
				EmptyTemplate = blEmptyTemplate
			};
			Add("blDataTemplateSelector", blDataTemplateSelector);
		}
	}
}

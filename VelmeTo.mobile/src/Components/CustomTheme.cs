/*
 * Renders a MudThemeProvider with one fixed MudTheme. In light mode the primary colour, secondary
 * colour and app bar are greys; in dark mode the primary colour is a light blue; the left and
 * right drawer widths are set explicitly. The theme object is created once per component instance
 * by the field initializer and passed as the provider's Theme attribute on every render.
 */
using MudBlazor;
using MudBlazor.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace VelmeTo.mobile.Components
{
    public class CustomTheme : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudThemeProvider>(0);
            builder.AddAttribute(1, "Theme", MyCustomTheme);
            builder.CloseComponent();
        }

        [Inject] private NavigationManager NavManager { get; set; } = null!;
        /// <summary>
        /// Colours are hex strings or MudBlazor colour constants, and drawer widths are CSS
        /// lengths. Palette values not set here keep MudBlazor's defaults.
        /// </summary>
        MudTheme MyCustomTheme = new MudTheme()
        {
            PaletteLight = new PaletteLight()
            {
                Primary = "#393939",
                Secondary = "#939498",                
                AppbarBackground = "#939498"
            },
            PaletteDark = new PaletteDark()
            {                
                Primary = MudBlazor.Colors.Blue.Lighten1
            },
            LayoutProperties = new LayoutProperties()
            {
                DrawerWidthLeft = "260px",
                DrawerWidthRight = "300px"
            }
        };
    }
}

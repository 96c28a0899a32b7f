/*
 * Declares a XAML-compiled MAUI resource dictionary whose constructor fills itself from its
 * markup.
 */
namespace __XamlGeneratedCode__
{

    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class __Type7C7809BDA67EFEB1 : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        public __Type7C7809BDA67EFEB1()
        {
            // InitializeComponent loads the dictionary's XAML-declared resources, so they can be
            // looked up as soon as construction finishes.
            this.InitializeComponent();
        }
    }
}

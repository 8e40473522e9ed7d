// The namespace that the UI generators import (BaseUIGen, SluggerUIGenCardQuestions); its classes are in the global namespace.
namespace UI
{
}

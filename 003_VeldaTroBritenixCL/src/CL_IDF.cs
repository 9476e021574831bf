namespace VeldaTro.Britenix.CL
{
}

<%@ Page Language="C#" Inherits="FrontEnd_DumpComponentInfoInDB" %>

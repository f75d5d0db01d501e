<?xml version="1.0" encoding="utf-8"?>
<!-- Turns a saved assistant result file (.bpastd) into the HTML test report. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>

  <!-- A Standard may be written once per controller: group them by name. -->
  <xsl:key name="standard" match="/Standards/Standard" use="@name"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>BPA Standard Test Data</title>
        <style>
          body { font-family: Arial, sans-serif; font-size: 13px; }
          table { border-collapse: collapse; margin: 4px 0 12px 0; }
          th, td { border: 1px solid #999; padding: 2px 6px; text-align: center; }
          th { background: #e8e8e8; }
          caption { text-align: left; font-weight: bold; }
          h1 { font-size: 20px; } h2 { font-size: 17px; } h3 { font-size: 14px; }
        </style>
      </head>
      <body>
        <h1>BPA Standard Test Data</h1>
        <p>Version: <xsl:value-of select="/Standards/version"/></p>
        <xsl:for-each select="/Standards/Standard[generate-id() = generate-id(key('standard', @name)[1])]">
          <h2><xsl:value-of select="@name"/></h2>
          <xsl:apply-templates select="key('standard', @name)/TestItems/TestItem"/>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <!-- Text of a multi-language element: English, else its first language. -->
  <xsl:template name="text">
    <xsl:param name="node"/>
    <xsl:choose>
      <xsl:when test="$node/en"><xsl:value-of select="normalize-space($node/en)"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="normalize-space($node/*[1])"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="TestItem">
    <h3>
      <xsl:call-template name="text"><xsl:with-param name="node" select="ItemName"/></xsl:call-template>
      <xsl:if test="Version"> (v<xsl:value-of select="Version"/>)</xsl:if>
    </h3>
    <xsl:if test="PassCriteria">
      <p><b>Pass criteria: </b><xsl:call-template name="text"><xsl:with-param name="node" select="PassCriteria"/></xsl:call-template></p>
    </xsl:if>
    <xsl:apply-templates select="TestResult"/>
  </xsl:template>

  <xsl:template match="TestResult">
    <xsl:if test="Settings/Setting">
      <table>
        <caption>Settings</caption>
        <xsl:for-each select="Settings/Setting">
          <tr><th><xsl:value-of select="@name"/></th><td><xsl:value-of select="."/></td></tr>
        </xsl:for-each>
      </table>
    </xsl:if>
    <xsl:apply-templates select="Results[not(starts-with(@name, 'Play Zone'))]"/>
    <xsl:if test="VerdictResults/VerdictResult">
      <table>
        <caption>Verdict</caption>
        <tr><xsl:for-each select="VerdictColumns/VerdictColumn"><th><xsl:value-of select="@name"/></th></xsl:for-each></tr>
        <xsl:for-each select="VerdictResults/VerdictResult">
          <tr><xsl:for-each select="@*"><td><xsl:value-of select="."/></td></xsl:for-each></tr>
        </xsl:for-each>
      </table>
    </xsl:if>
  </xsl:template>

  <xsl:template match="Results">
    <xsl:variable name="ncols" select="count(../Columns/Column)"/>
    <table>
      <xsl:if test="@name"><caption><xsl:value-of select="@name"/></caption></xsl:if>
      <tr><xsl:for-each select="../Columns/Column"><th><xsl:value-of select="@name"/></th></xsl:for-each></tr>
      <xsl:for-each select="Result">
        <xsl:variable name="cells" select="@*[name() != 'enable']"/>
        <tr>
          <xsl:choose>
            <!-- Rows written as name/expected attributes with the measured value as text: the
                 text is the column before the verdict ("error"), or the last one. -->
            <xsl:when test="@expected and $ncols &gt; count($cells)">
              <xsl:for-each select="$cells">
                <xsl:if test="name() = 'error'"><td><xsl:value-of select="../text()"/></td></xsl:if>
                <td><xsl:value-of select="."/></td>
              </xsl:for-each>
              <xsl:if test="not(@error)"><td><xsl:value-of select="text()"/></td></xsl:if>
            </xsl:when>
            <xsl:otherwise>
              <xsl:for-each select="$cells[$ncols = 0 or position() &lt;= $ncols]">
                <td><xsl:value-of select="."/></td>
              </xsl:for-each>
            </xsl:otherwise>
          </xsl:choose>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>

-- convert_rtf(text, length): the plain text of an RTF text, cut to length characters; text that
-- is not RTF is only cut.
CREATE OR REPLACE FUNCTION convert_rtf(rtf text, maxlength integer) RETURNS text AS $$
DECLARE
    t text := rtf;
    h text;
BEGIN
    IF t IS NULL THEN
        RETURN NULL;
    END IF;
    IF left(ltrim(t), 5) = '{\rtf' THEN
        -- Groups that hold no text: font and colour tables, stylesheets and \* destinations.
        t := regexp_replace(t, '\{\\(\*|fonttbl|colortbl|stylesheet|info)[^{}]*(\{[^{}]*\}[^{}]*)*\}', '', 'g');
        t := regexp_replace(t, '\\(par|line)\M ?', E'\n', 'g');
        t := regexp_replace(t, '\\tab\M ?', E'\t', 'g');
        -- \'hh is one character of the code page.
        LOOP
            h := substring(t from '\\''([0-9a-fA-F]{2})');
            EXIT WHEN h IS NULL;
            t := replace(t, '\''' || h, chr(('x' || lpad(h, 8, '0'))::bit(32)::integer));
        END LOOP;
        t := regexp_replace(t, '\\[a-zA-Z]+-?[0-9]* ?', '', 'g');
        t := regexp_replace(t, '\\([\\{}])', '\1', 'g');
        t := regexp_replace(t, '(^|[^\\])[{}]', '\1', 'g');
        t := btrim(t, E' \r\n{}');
    END IF;
    IF maxlength IS NOT NULL AND maxlength > 0 THEN
        t := left(t, maxlength);
    END IF;
    RETURN t;
END;
$$ LANGUAGE plpgsql IMMUTABLE;

CREATE OR REPLACE FUNCTION convert_rtf(rtf text) RETURNS text AS $$
    SELECT convert_rtf(rtf, 0);
$$ LANGUAGE sql IMMUTABLE;

-- Database of the service, in its plainest working form. Safe to load again: tables and seed rows
-- are created only where missing, functions and views are replaced.
-- Owner scoping goes through lib_libraries.owner_id. Modify functions take op 1 add, 2 edit, 0 delete.

-- ─── Libraries, books and logins ───────────────────────────────────────────

CREATE TABLE IF NOT EXISTS lib_libraries (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    owner_id uuid NOT NULL
);

CREATE TABLE IF NOT EXISTS lib_book_states (
    id integer PRIMARY KEY,
    name text NOT NULL
);

CREATE TABLE IF NOT EXISTS lib_books (
    id serial PRIMARY KEY,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE,
    book_code text NOT NULL,
    book_name text NOT NULL,
    authors_name text,
    book_place text,
    is_book boolean NOT NULL DEFAULT false,
    state_id integer REFERENCES lib_book_states (id),
    description text,
    is_special boolean NOT NULL DEFAULT false,
    cover bytea
);

CREATE TABLE IF NOT EXISTS auth_logins (
    id serial PRIMARY KEY,
    date_created timestamptz NOT NULL DEFAULT now(),
    login text NOT NULL,
    first_name text,
    second_name text,
    last_name text,
    pass_md5 text,
    pass_salt text,
    expired timestamptz NOT NULL,
    stamp bytea,
    owner_id uuid NOT NULL,
    pass text,
    token_life_minutes integer NOT NULL DEFAULT 60,
    is_deleted boolean NOT NULL DEFAULT false,
    is_internal_access_enabled boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS auth_api_keys (
    id serial PRIMARY KEY,
    login_id integer NOT NULL REFERENCES auth_logins (id) ON DELETE CASCADE,
    key uuid UNIQUE,
    created_at timestamptz DEFAULT now(),
    updated_at timestamptz
);

-- ─── Book-keeping ──────────────────────────────────────────────────────────

CREATE TABLE IF NOT EXISTS bk_book_case_sections (
    id serial PRIMARY KEY,
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

CREATE TABLE IF NOT EXISTS bk_book_cases (
    id serial PRIMARY KEY,
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE,
    is_deleted boolean NOT NULL DEFAULT false,
    coordinates text,
    book_case_section_id integer NOT NULL REFERENCES bk_book_case_sections (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

CREATE TABLE IF NOT EXISTS bk_book_shelves (
    id serial PRIMARY KEY,
    name text,
    book_case_id integer NOT NULL REFERENCES bk_book_cases (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

CREATE TABLE IF NOT EXISTS bk_book_cells (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    number integer NOT NULL,
    book_shelf_id integer NOT NULL REFERENCES bk_book_shelves (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

CREATE TABLE IF NOT EXISTS bk_book_states (
    id integer PRIMARY KEY,
    name text NOT NULL
);

-- A book sits in one cell at a time.
CREATE TABLE IF NOT EXISTS bk_books (
    book_id integer PRIMARY KEY REFERENCES lib_books (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp,
    state_id integer NOT NULL REFERENCES bk_book_states (id),
    cell_id uuid NOT NULL REFERENCES bk_book_cells (id) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS bk_inventory_states (
    id integer PRIMARY KEY,
    name text NOT NULL
);

CREATE TABLE IF NOT EXISTS bk_histories (
    id serial PRIMARY KEY,
    book_id integer NOT NULL REFERENCES lib_books (id) ON DELETE CASCADE,
    book_cell_id uuid REFERENCES bk_book_cells (id) ON DELETE SET NULL,
    inv_state_id integer NOT NULL REFERENCES bk_inventory_states (id),
    executor_id integer REFERENCES auth_logins (id) ON DELETE SET NULL,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

CREATE TABLE IF NOT EXISTS bk_backgrounds (
    id serial PRIMARY KEY,
    background bytea,
    opacity double precision NOT NULL DEFAULT 1,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

CREATE TABLE IF NOT EXISTS colors (
    id integer PRIMARY KEY,
    color_html text NOT NULL
);

CREATE TABLE IF NOT EXISTS bk_environments (
    id serial PRIMARY KEY,
    color_id integer REFERENCES colors (id),
    coordinates text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE,
    date_created timestamp NOT NULL DEFAULT localtimestamp
);

-- ─── Modules: a device table and an events table each ──────────────────────
-- Events: event_id 1 and 2 are the module's two counted operations, message the book code.

CREATE TABLE IF NOT EXISTS stations (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE,
    coordinates text
);

-- 1 checkout, 2 checkin
CREATE TABLE IF NOT EXISTS station_events (
    id serial PRIMARY KEY,
    station_id uuid NOT NULL REFERENCES stations (id) ON DELETE CASCADE,
    date_event timestamp NOT NULL DEFAULT localtimestamp,
    event_id integer NOT NULL,
    message text,
    user_code text,
    user_name text
);

CREATE TABLE IF NOT EXISTS desktop_readers (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE
);

-- 1 checkout, 2 checkin
CREATE TABLE IF NOT EXISTS desktop_reader_events (
    id serial PRIMARY KEY,
    desktop_reader_id uuid NOT NULL REFERENCES desktop_readers (id) ON DELETE CASCADE,
    date_event timestamp NOT NULL DEFAULT localtimestamp,
    event_id integer NOT NULL,
    message text,
    user_code text,
    user_name text
);

CREATE TABLE IF NOT EXISTS gates (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE
);

-- 1 entry, 2 exit
CREATE TABLE IF NOT EXISTS gate_events (
    id serial PRIMARY KEY,
    gate_id uuid NOT NULL REFERENCES gates (id) ON DELETE CASCADE,
    date_event timestamp NOT NULL DEFAULT localtimestamp,
    event_id integer NOT NULL,
    message text,
    user_code text,
    user_name text
);

CREATE TABLE IF NOT EXISTS acs_readers (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE
);

-- 1 entry, 2 exit
CREATE TABLE IF NOT EXISTS acs_reader_events (
    id serial PRIMARY KEY,
    acs_reader_id uuid NOT NULL REFERENCES acs_readers (id) ON DELETE CASCADE,
    date_event timestamp NOT NULL DEFAULT localtimestamp,
    event_id integer NOT NULL,
    message text,
    user_code text,
    user_name text
);

CREATE TABLE IF NOT EXISTS safe_keepers (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE
);

-- 1 books put, 2 books taken
CREATE TABLE IF NOT EXISTS safe_keeper_events (
    id serial PRIMARY KEY,
    safe_keeper_id uuid NOT NULL REFERENCES safe_keepers (id) ON DELETE CASCADE,
    date_event timestamp NOT NULL DEFAULT localtimestamp,
    event_id integer NOT NULL,
    message text,
    user_code text,
    user_name text
);

CREATE TABLE IF NOT EXISTS smart_shelves (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    name text,
    library_id uuid NOT NULL REFERENCES lib_libraries (id) ON DELETE CASCADE
);

-- 1 book taken, 2 book returned
CREATE TABLE IF NOT EXISTS smart_shelf_events (
    id serial PRIMARY KEY,
    smart_shelf_id uuid NOT NULL REFERENCES smart_shelves (id) ON DELETE CASCADE,
    date_event timestamp NOT NULL DEFAULT localtimestamp,
    event_id integer NOT NULL,
    message text,
    user_code text,
    user_name text
);

-- ─── Lookup rows ───────────────────────────────────────────────────────────

INSERT INTO lib_book_states (id, name) VALUES
    (1, 'Новая'), (2, 'Хорошее'), (3, 'Повреждена'), (4, 'Списана')
ON CONFLICT (id) DO NOTHING;

INSERT INTO bk_book_states (id, name) VALUES
    (1, 'На месте'), (2, 'Выдана'), (3, 'Возвращена')
ON CONFLICT (id) DO NOTHING;

INSERT INTO bk_inventory_states (id, name) VALUES
    (0, 'Не обнаружена'), (1, 'Ожидает на месте'), (2, 'На месте'), (3, 'Ошибочное расположение')
ON CONFLICT (id) DO NOTHING;

INSERT INTO colors (id, color_html) VALUES
    (1, '#FFFFFF'), (2, '#000000'), (3, '#FF0000'), (4, '#00FF00'), (5, '#0000FF'), (6, '#FFFF00'), (7, '#808080')
ON CONFLICT (id) DO NOTHING;

-- ─── Views ─────────────────────────────────────────────────────────────────

-- Where each book-keeping book is: cell, shelf, case (not deleted), section and library.
CREATE OR REPLACE VIEW bk_book_places AS
SELECT b.book_id, b.state_id, st.name AS state_name,
       ce.id AS cell_id, ce.number AS cell_number,
       sh.id AS shelf_id, sh.name AS shelf_name,
       c.id AS case_id, c.name AS case_name,
       s.id AS section_id, s.name AS section_name,
       c.library_id, l.owner_id,
       concat_ws(' / ', s.name, c.name, sh.name, ce.number::text) AS place_full_name
FROM bk_books b
JOIN bk_book_states st ON st.id = b.state_id
JOIN bk_book_cells ce ON ce.id = b.cell_id
JOIN bk_book_shelves sh ON sh.id = ce.book_shelf_id
JOIN bk_book_cases c ON c.id = sh.book_case_id AND NOT c.is_deleted
JOIN bk_book_case_sections s ON s.id = c.book_case_section_id
JOIN lib_libraries l ON l.id = c.library_id;

-- Every module's devices with their events (a device without events gives one row of nulls).
CREATE OR REPLACE VIEW report_events AS
SELECT 'stations'::text AS module, d.id AS device_id, d.name, d.library_id, e.date_event, e.event_id, e.message
FROM stations d LEFT JOIN station_events e ON e.station_id = d.id
UNION ALL
SELECT 'desktop_readers', d.id, d.name, d.library_id, e.date_event, e.event_id, e.message
FROM desktop_readers d LEFT JOIN desktop_reader_events e ON e.desktop_reader_id = d.id
UNION ALL
SELECT 'gates', d.id, d.name, d.library_id, e.date_event, e.event_id, e.message
FROM gates d LEFT JOIN gate_events e ON e.gate_id = d.id
UNION ALL
SELECT 'acs_readers', d.id, d.name, d.library_id, e.date_event, e.event_id, e.message
FROM acs_readers d LEFT JOIN acs_reader_events e ON e.acs_reader_id = d.id
UNION ALL
SELECT 'safe_keepers', d.id, d.name, d.library_id, e.date_event, e.event_id, e.message
FROM safe_keepers d LEFT JOIN safe_keeper_events e ON e.safe_keeper_id = d.id
UNION ALL
SELECT 'smart_shelves', d.id, d.name, d.library_id, e.date_event, e.event_id, e.message
FROM smart_shelves d LEFT JOIN smart_shelf_events e ON e.smart_shelf_id = d.id;

-- ─── Book-keeping functions ────────────────────────────────────────────────

CREATE OR REPLACE FUNCTION public.web_bk_book_inventory_states_get()
RETURNS TABLE (id integer, name text)
LANGUAGE sql STABLE AS $$
    SELECT s.id, s.name FROM bk_inventory_states s ORDER BY s.id;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_book_case_sections_get(p_libraryid uuid, p_ownerid uuid)
RETURNS TABLE (id integer, name text, book_cases_count integer, books_in_section_count integer,
               books_returned_count integer, library_id uuid)
LANGUAGE sql STABLE AS $$
    SELECT s.id, s.name,
           (SELECT count(*) FROM bk_book_cases c WHERE c.book_case_section_id = s.id AND NOT c.is_deleted)::integer,
           (SELECT count(*) FROM bk_book_places p WHERE p.section_id = s.id)::integer,
           (SELECT count(*) FROM bk_book_places p WHERE p.section_id = s.id AND p.state_id = 3)::integer,
           s.library_id
    FROM bk_book_case_sections s
    JOIN lib_libraries l ON l.id = s.library_id
    WHERE l.owner_id = p_ownerid AND (p_libraryid IS NULL OR s.library_id = p_libraryid)
    ORDER BY s.id;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_book_case_section_modify(p_sectionid integer, p_name text, p_libraryid uuid,
                                                                  p_ownerid uuid, p_opid integer)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_book_case_sections (name, library_id)
    SELECT p_name, l.id FROM lib_libraries l
    WHERE p_opid = 1 AND l.id = p_libraryid AND l.owner_id = p_ownerid;

    UPDATE bk_book_case_sections s SET name = p_name
    FROM lib_libraries l
    WHERE p_opid = 2 AND s.id = p_sectionid AND l.id = s.library_id AND l.owner_id = p_ownerid;

    DELETE FROM bk_book_case_sections s
    USING lib_libraries l
    WHERE p_opid = 0 AND s.id = p_sectionid AND l.id = s.library_id AND l.owner_id = p_ownerid;
$$;

-- One row per shelf of each case that is not deleted; a case without shelves gives one row.
CREATE OR REPLACE FUNCTION public.web_bk_book_cases_and_shelves_get(p_sectionid integer, p_libraryid uuid, p_ownerid uuid)
RETURNS TABLE (book_case_section_id integer, book_case_section_name text, book_case_id integer, book_case_name text,
               books_on_case_count integer, books_on_case_returned_count integer, book_shelves_count integer,
               book_shelf_id integer, book_shelf_name text, books_on_shelf_count integer,
               books_on_shelf_returned_count integer, coordinates text, library_id uuid)
LANGUAGE sql STABLE AS $$
    SELECT s.id, s.name, c.id, c.name,
           (SELECT count(*) FROM bk_book_places p WHERE p.case_id = c.id)::integer,
           (SELECT count(*) FROM bk_book_places p WHERE p.case_id = c.id AND p.state_id = 3)::integer,
           (SELECT count(*) FROM bk_book_shelves x WHERE x.book_case_id = c.id)::integer,
           sh.id, sh.name,
           (SELECT count(*) FROM bk_book_places p WHERE p.shelf_id = sh.id)::integer,
           (SELECT count(*) FROM bk_book_places p WHERE p.shelf_id = sh.id AND p.state_id = 3)::integer,
           c.coordinates, c.library_id
    FROM bk_book_cases c
    JOIN bk_book_case_sections s ON s.id = c.book_case_section_id
    JOIN lib_libraries l ON l.id = c.library_id
    LEFT JOIN bk_book_shelves sh ON sh.book_case_id = c.id
    WHERE NOT c.is_deleted AND l.owner_id = p_ownerid
      AND (p_sectionid IS NULL OR c.book_case_section_id = p_sectionid)
      AND (p_libraryid IS NULL OR c.library_id = p_libraryid)
    ORDER BY s.id, c.id, sh.id;
$$;

-- A case is added to a section of the owner; delete marks it deleted.
CREATE OR REPLACE FUNCTION public.web_bk_book_case_modify(p_opid integer, p_bookcaseid integer, p_name text,
                                                          p_coordinates text, p_sectionid integer, p_libraryid uuid,
                                                          p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_book_cases (name, coordinates, book_case_section_id, library_id)
    SELECT p_name, p_coordinates, s.id, s.library_id
    FROM bk_book_case_sections s JOIN lib_libraries l ON l.id = s.library_id
    WHERE p_opid = 1 AND s.id = p_sectionid AND l.owner_id = p_ownerid
      AND (p_libraryid IS NULL OR s.library_id = p_libraryid);

    UPDATE bk_book_cases c
    SET name = p_name, coordinates = p_coordinates,
        book_case_section_id = coalesce(
            (SELECT s.id FROM bk_book_case_sections s WHERE s.id = p_sectionid AND s.library_id = c.library_id),
            c.book_case_section_id)
    FROM lib_libraries l
    WHERE p_opid = 2 AND c.id = p_bookcaseid AND l.id = c.library_id AND l.owner_id = p_ownerid;

    UPDATE bk_book_cases c SET is_deleted = true
    FROM lib_libraries l
    WHERE p_opid = 0 AND c.id = p_bookcaseid AND l.id = c.library_id AND l.owner_id = p_ownerid;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_book_shelf_modify(p_opid integer, p_bookcaseid integer, p_bookshelfid integer,
                                                           p_name text, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_book_shelves (name, book_case_id)
    SELECT p_name, c.id
    FROM bk_book_cases c JOIN lib_libraries l ON l.id = c.library_id
    WHERE p_opid = 1 AND c.id = p_bookcaseid AND NOT c.is_deleted AND l.owner_id = p_ownerid;

    UPDATE bk_book_shelves sh SET name = p_name
    FROM bk_book_cases c JOIN lib_libraries l ON l.id = c.library_id
    WHERE p_opid = 2 AND sh.id = p_bookshelfid AND c.id = sh.book_case_id AND l.owner_id = p_ownerid;

    DELETE FROM bk_book_shelves sh
    USING bk_book_cases c JOIN lib_libraries l ON l.id = c.library_id
    WHERE p_opid = 0 AND sh.id = p_bookshelfid AND c.id = sh.book_case_id AND l.owner_id = p_ownerid;
$$;

-- A new cell takes the next number on its shelf, and the given id when one is sent.
CREATE OR REPLACE FUNCTION public.web_bk_book_cell_modify(p_opid integer, p_bookshelfid integer, p_cellid uuid,
                                                          p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_book_cells (id, number, book_shelf_id)
    SELECT coalesce(p_cellid, gen_random_uuid()),
           coalesce((SELECT max(ce.number) FROM bk_book_cells ce WHERE ce.book_shelf_id = sh.id), 0) + 1,
           sh.id
    FROM bk_book_shelves sh
    JOIN bk_book_cases c ON c.id = sh.book_case_id JOIN lib_libraries l ON l.id = c.library_id
    WHERE p_opid = 1 AND sh.id = p_bookshelfid AND l.owner_id = p_ownerid;

    DELETE FROM bk_book_cells ce
    USING bk_book_shelves sh, bk_book_cases c, lib_libraries l
    WHERE p_opid = 0 AND ce.id = p_cellid AND (p_bookshelfid IS NULL OR ce.book_shelf_id = p_bookshelfid)
      AND sh.id = ce.book_shelf_id AND c.id = sh.book_case_id AND l.id = c.library_id AND l.owner_id = p_ownerid;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_book_cells_on_shelf_get(p_bookshelfid integer, p_ownerid uuid)
RETURNS TABLE (id uuid, number integer, book_shelf_id integer, books_on_cell_count integer, books_returned_count integer)
LANGUAGE sql STABLE AS $$
    SELECT ce.id, ce.number, ce.book_shelf_id,
           (SELECT count(*) FROM bk_books b WHERE b.cell_id = ce.id)::integer,
           (SELECT count(*) FROM bk_books b WHERE b.cell_id = ce.id AND b.state_id = 3)::integer
    FROM bk_book_cells ce
    JOIN bk_book_shelves sh ON sh.id = ce.book_shelf_id
    JOIN bk_book_cases c ON c.id = sh.book_case_id
    JOIN lib_libraries l ON l.id = c.library_id
    WHERE ce.book_shelf_id = p_bookshelfid AND l.owner_id = p_ownerid
    ORDER BY ce.number;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_books_on_cell_get(p_cellid uuid, p_libraryid uuid, p_ownerid uuid)
RETURNS TABLE (book_id integer, book_name text, book_code text, state_id integer, state_name text,
               book_cell_id uuid, book_cell_number integer, book_shelf_id integer, book_shelf_name text,
               book_case_id integer, book_case_name text, full_place_name text)
LANGUAGE sql STABLE AS $$
    SELECT b.id, b.book_name, b.book_code, p.state_id, p.state_name, p.cell_id, p.cell_number,
           p.shelf_id, p.shelf_name, p.case_id, p.case_name, p.place_full_name
    FROM bk_book_places p
    JOIN lib_books b ON b.id = p.book_id
    WHERE p.cell_id = p_cellid AND p.owner_id = p_ownerid
      AND (p_libraryid IS NULL OR p.library_id = p_libraryid)
    ORDER BY b.book_name, b.id;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_book_remove(p_bookid integer, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    DELETE FROM bk_books bk
    USING lib_books b JOIN lib_libraries l ON l.id = b.library_id
    WHERE bk.book_id = p_bookid AND b.id = bk.book_id AND l.owner_id = p_ownerid;
$$;

-- Binds a book to a cell of the same owner, moving it when it sat elsewhere.
CREATE OR REPLACE FUNCTION public.web_bk_book_to_cell_bind(p_bookid integer, p_bookcellid uuid, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_books (book_id, cell_id, state_id)
    SELECT b.id, ce.id, 1
    FROM lib_books b
    JOIN lib_libraries bl ON bl.id = b.library_id
    JOIN bk_book_cells ce ON ce.id = p_bookcellid
    JOIN bk_book_shelves sh ON sh.id = ce.book_shelf_id
    JOIN bk_book_cases c ON c.id = sh.book_case_id
    JOIN lib_libraries cl ON cl.id = c.library_id
    WHERE b.id = p_bookid AND bl.owner_id = p_ownerid AND cl.owner_id = p_ownerid
    ON CONFLICT (book_id) DO UPDATE SET cell_id = excluded.cell_id, state_id = 1, date_created = localtimestamp;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_history_add(p_bookid integer, p_bookcellid uuid, p_invstateid integer,
                                                     p_executorid integer, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_histories (book_id, book_cell_id, inv_state_id, executor_id)
    SELECT b.id, p_bookcellid, p_invstateid, p_executorid
    FROM lib_books b JOIN lib_libraries l ON l.id = b.library_id
    WHERE b.id = p_bookid AND l.owner_id = p_ownerid;
$$;

-- Sort id: 0 date, 1 book code, 2 book name, 3 place, 4 inventory state, 5 executor;
-- sort direction: 0 ascending, 1 descending. Flag N selects inventory state N-1; all false, no
-- state filter. The counts and rows_count are those of the whole filtered set.
CREATE OR REPLACE FUNCTION public.web_bk_history_get(p_datefrom timestamp, p_dateto timestamp, p_libraryid uuid,
                                                     p_ownerid uuid, p_searchstring text, p_sortid integer,
                                                     p_sortdirection integer, p_rowsonpage integer,
                                                     p_rowsoffset integer, p_invstate1 boolean, p_invstate2 boolean,
                                                     p_invstate3 boolean, p_invstate4 boolean)
RETURNS TABLE (id integer, book_id integer, book_code text, book_name text, date_created timestamp,
               book_cell_id uuid, book_cell_number integer, book_shelf_name text, book_case_name text,
               place_full_name text, state_id integer, state_name text, inv_state_id integer,
               inv_state_name text, executor_id integer, executor_name text, books_new_count bigint,
               books_found_count bigint, books_not_found_count bigint, books_replaced_count bigint,
               qr_codes_count bigint, books_search_count bigint, rows_count bigint)
LANGUAGE sql STABLE AS $$
    WITH h AS (
        SELECT h.id, b.id AS book_id, b.book_code, b.book_name, h.date_created,
               ce.id AS book_cell_id, ce.number AS book_cell_number, sh.name AS book_shelf_name,
               c.name AS book_case_name, concat_ws(' / ', s.name, c.name, sh.name, ce.number::text) AS place_full_name,
               bk.state_id, bs.name AS state_name, h.inv_state_id, i.name AS inv_state_name, h.executor_id,
               coalesce(nullif(concat_ws(' ', e.last_name, e.first_name, e.second_name), ''), e.login) AS executor_name
        FROM bk_histories h
        JOIN lib_books b ON b.id = h.book_id
        JOIN lib_libraries l ON l.id = b.library_id
        JOIN bk_inventory_states i ON i.id = h.inv_state_id
        LEFT JOIN bk_book_cells ce ON ce.id = h.book_cell_id
        LEFT JOIN bk_book_shelves sh ON sh.id = ce.book_shelf_id
        LEFT JOIN bk_book_cases c ON c.id = sh.book_case_id
        LEFT JOIN bk_book_case_sections s ON s.id = c.book_case_section_id
        LEFT JOIN bk_books bk ON bk.book_id = b.id
        LEFT JOIN bk_book_states bs ON bs.id = bk.state_id
        LEFT JOIN auth_logins e ON e.id = h.executor_id
        WHERE l.owner_id = p_ownerid
          AND (p_libraryid IS NULL OR b.library_id = p_libraryid)
          AND (p_datefrom IS NULL OR h.date_created >= p_datefrom)
          AND (p_dateto IS NULL OR h.date_created <= p_dateto)
          AND (coalesce(p_searchstring, '') = ''
               OR b.book_code ILIKE '%' || p_searchstring || '%' OR b.book_name ILIKE '%' || p_searchstring || '%')
          AND (NOT (coalesce(p_invstate1, false) OR coalesce(p_invstate2, false)
                    OR coalesce(p_invstate3, false) OR coalesce(p_invstate4, false))
               OR (p_invstate1 AND h.inv_state_id = 0) OR (p_invstate2 AND h.inv_state_id = 1)
               OR (p_invstate3 AND h.inv_state_id = 2) OR (p_invstate4 AND h.inv_state_id = 3))
    ), counted AS (
        SELECT h.*,
               count(*) FILTER (WHERE h.inv_state_id = 1) OVER () AS books_new_count,
               count(*) FILTER (WHERE h.inv_state_id = 2) OVER () AS books_found_count,
               count(*) FILTER (WHERE h.inv_state_id = 0) OVER () AS books_not_found_count,
               count(*) FILTER (WHERE h.inv_state_id = 3) OVER () AS books_replaced_count,
               (SELECT count(DISTINCT x.book_cell_id) FROM h x) AS qr_codes_count,
               (SELECT count(DISTINCT x.book_id) FROM h x) AS books_search_count,
               count(*) OVER () AS rows_count,
               CASE coalesce(p_sortid, 0)
                   WHEN 1 THEN h.book_code WHEN 2 THEN h.book_name WHEN 3 THEN h.place_full_name
                   WHEN 4 THEN h.inv_state_name WHEN 5 THEN h.executor_name
               END AS sort_text
        FROM h
    )
    SELECT id, book_id, book_code, book_name, date_created, book_cell_id, book_cell_number, book_shelf_name,
           book_case_name, place_full_name, state_id, state_name, inv_state_id, inv_state_name, executor_id,
           executor_name, books_new_count, books_found_count, books_not_found_count, books_replaced_count,
           qr_codes_count, books_search_count, rows_count
    FROM counted
    ORDER BY CASE WHEN coalesce(p_sortdirection, 0) = 0 AND coalesce(p_sortid, 0) = 0 THEN date_created END,
             CASE WHEN p_sortdirection = 1 AND coalesce(p_sortid, 0) = 0 THEN date_created END DESC,
             CASE WHEN coalesce(p_sortdirection, 0) = 0 THEN sort_text END,
             CASE WHEN p_sortdirection = 1 THEN sort_text END DESC,
             id
    LIMIT p_rowsonpage OFFSET coalesce(p_rowsoffset, 0);
$$;

-- Book-keeping books whose code or name holds the search string; an empty string lists them all.
CREATE OR REPLACE FUNCTION public.web_bk_book_search(p_searchstring text, p_libraryid uuid)
RETURNS TABLE (book_id integer, book_code text, book_name text, authors_name text, book_cell_id uuid,
               book_cell_number integer, book_shelf_name text, book_case_name text, place_full_name text,
               state_id integer, state_name text)
LANGUAGE sql STABLE AS $$
    SELECT b.id, b.book_code, b.book_name, b.authors_name, p.cell_id, p.cell_number, p.shelf_name, p.case_name,
           p.place_full_name, p.state_id, p.state_name
    FROM bk_book_places p
    JOIN lib_books b ON b.id = p.book_id
    WHERE (p_libraryid IS NULL OR p.library_id = p_libraryid)
      AND (coalesce(p_searchstring, '') = ''
           OR b.book_code ILIKE '%' || p_searchstring || '%' OR b.book_name ILIKE '%' || p_searchstring || '%')
    ORDER BY b.book_name, b.id;
$$;

-- Always one row: a code unknown to the owner's libraries gives empty fields and both flags false.
CREATE OR REPLACE FUNCTION public.web_bk_book_info_by_epc_get(p_bookcode text, p_libraryid uuid, p_ownerid uuid)
RETURNS TABLE (book_id integer, book_code text, book_name text, authors_name text, bk_state_id integer,
               bk_state_name text, book_cell_id uuid, book_cell_number integer, book_shelf_id integer,
               book_shelf_name text, book_case_id integer, book_case_name text, book_case_section_id integer,
               book_case_section_name text, place_full_name text, exists_in_lib_books boolean,
               exists_in_bk_books boolean)
LANGUAGE sql STABLE AS $$
    SELECT b.id, b.book_code, b.book_name, b.authors_name, p.state_id, p.state_name, p.cell_id, p.cell_number,
           p.shelf_id, p.shelf_name, p.case_id, p.case_name, p.section_id, p.section_name, p.place_full_name,
           b.id IS NOT NULL, p.book_id IS NOT NULL
    FROM (SELECT 1) one
    LEFT JOIN (lib_books b JOIN lib_libraries l ON l.id = b.library_id)
           ON b.book_code = p_bookcode AND l.owner_id = p_ownerid
          AND (p_libraryid IS NULL OR b.library_id = p_libraryid)
    LEFT JOIN bk_book_places p ON p.book_id = b.id
    ORDER BY p.book_id IS NULL, b.id
    LIMIT 1;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_book_to_lib_books_add(p_bookcode text, p_bookname text, p_authorsname text,
                                                               p_isbook integer, p_bookplace text, p_libraryid uuid,
                                                               p_stateid integer)
RETURNS TABLE (new_book_id integer)
LANGUAGE sql AS $$
    INSERT INTO lib_books (book_code, book_name, authors_name, is_book, book_place, library_id, state_id)
    VALUES (p_bookcode, p_bookname, p_authorsname, coalesce(p_isbook, 0) = 1, p_bookplace, p_libraryid, p_stateid)
    RETURNING id;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_station_coordinates_set(p_stationid uuid, p_coordinates text, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    UPDATE stations s SET coordinates = p_coordinates
    FROM lib_libraries l
    WHERE s.id = p_stationid AND l.id = s.library_id AND l.owner_id = p_ownerid;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_background_get(p_libraryid uuid, p_ownerid uuid)
RETURNS TABLE (id integer, background bytea, opacity double precision, library_id uuid)
LANGUAGE sql STABLE AS $$
    SELECT g.id, g.background, g.opacity, g.library_id
    FROM bk_backgrounds g JOIN lib_libraries l ON l.id = g.library_id
    WHERE l.owner_id = p_ownerid AND (p_libraryid IS NULL OR g.library_id = p_libraryid)
    ORDER BY g.id;
$$;

-- Without an id a background is added for the library.
CREATE OR REPLACE FUNCTION public.web_bk_background_modify(p_backgroundid integer, p_background bytea, p_libraryid uuid,
                                                           p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_backgrounds (background, library_id)
    SELECT p_background, l.id FROM lib_libraries l
    WHERE p_backgroundid IS NULL AND l.id = p_libraryid AND l.owner_id = p_ownerid;

    UPDATE bk_backgrounds g SET background = p_background
    FROM lib_libraries l
    WHERE g.id = p_backgroundid AND (p_libraryid IS NULL OR g.library_id = p_libraryid)
      AND l.id = g.library_id AND l.owner_id = p_ownerid;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_background_opacity_modify(p_backgroundid integer, p_opacity double precision,
                                                                   p_libraryid uuid, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    UPDATE bk_backgrounds g SET opacity = p_opacity
    FROM lib_libraries l
    WHERE g.id = p_backgroundid AND (p_libraryid IS NULL OR g.library_id = p_libraryid)
      AND l.id = g.library_id AND l.owner_id = p_ownerid;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_environment_get(p_libraryid uuid, p_ownerid uuid)
RETURNS TABLE (id integer, color_id integer, color_html text, coordinates text)
LANGUAGE sql STABLE AS $$
    SELECT e.id, e.color_id, co.color_html, e.coordinates
    FROM bk_environments e
    JOIN lib_libraries l ON l.id = e.library_id
    LEFT JOIN colors co ON co.id = e.color_id
    WHERE l.owner_id = p_ownerid AND (p_libraryid IS NULL OR e.library_id = p_libraryid)
    ORDER BY e.id;
$$;

CREATE OR REPLACE FUNCTION public.web_bk_environment_modify(p_opid integer, p_environmentid integer, p_colorid integer,
                                                            p_coordinates text, p_libraryid uuid, p_ownerid uuid)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO bk_environments (color_id, coordinates, library_id)
    SELECT p_colorid, p_coordinates, l.id FROM lib_libraries l
    WHERE p_opid = 1 AND l.id = p_libraryid AND l.owner_id = p_ownerid;

    UPDATE bk_environments e SET color_id = p_colorid, coordinates = p_coordinates
    FROM lib_libraries l
    WHERE p_opid = 2 AND e.id = p_environmentid AND (p_libraryid IS NULL OR e.library_id = p_libraryid)
      AND l.id = e.library_id AND l.owner_id = p_ownerid;

    DELETE FROM bk_environments e
    USING lib_libraries l
    WHERE p_opid = 0 AND e.id = p_environmentid AND (p_libraryid IS NULL OR e.library_id = p_libraryid)
      AND l.id = e.library_id AND l.owner_id = p_ownerid;
$$;

-- ─── Library books ─────────────────────────────────────────────────────────

CREATE OR REPLACE FUNCTION public.web_book_modify(p_bookid integer, p_bookcode text, p_bookname text,
                                                  p_authorsname text, p_description text, p_isspecial boolean,
                                                  p_cover bytea, p_libraryid uuid)
RETURNS void
LANGUAGE sql AS $$
    UPDATE lib_books
    SET book_code = coalesce(p_bookcode, book_code), book_name = coalesce(p_bookname, book_name),
        authors_name = p_authorsname, description = p_description,
        is_special = coalesce(p_isspecial, is_special), cover = p_cover
    WHERE id = p_bookid AND library_id = p_libraryid;
$$;

-- Books of the library by code or name, with their book-keeping place and the smart shelf the
-- book was returned to when that is its last smart-shelf event.
CREATE OR REPLACE FUNCTION public.web_book_search(p_searchstring text, p_libraryid uuid)
RETURNS TABLE (book_id integer, book_name text, book_cell_id uuid, book_cell_number integer, book_shelf_id integer,
               book_shelf_name text, book_case_id integer, book_case_name text, book_case_section_id integer,
               book_case_section_name text, smart_shelf_name text)
LANGUAGE sql STABLE AS $$
    SELECT b.id, b.book_name, p.cell_id, p.cell_number, p.shelf_id, p.shelf_name, p.case_id, p.case_name,
           p.section_id, p.section_name,
           (SELECT CASE WHEN ev.event_id = 2 THEN ss.name END
            FROM smart_shelf_events ev JOIN smart_shelves ss ON ss.id = ev.smart_shelf_id
            WHERE ev.message = b.book_code AND ss.library_id = b.library_id
            ORDER BY ev.date_event DESC, ev.id DESC
            LIMIT 1)
    FROM lib_books b
    LEFT JOIN bk_book_places p ON p.book_id = b.id
    WHERE b.library_id = p_libraryid
      AND (coalesce(p_searchstring, '') = ''
           OR b.book_code ILIKE '%' || p_searchstring || '%' OR b.book_name ILIKE '%' || p_searchstring || '%')
    ORDER BY b.book_name, b.id;
$$;

-- ─── Module reports ────────────────────────────────────────────────────────
-- Each device of a module in the owner's libraries (and the given library), with its counts of
-- operation 1 and 2. p_login_id is accepted as the callers' signature has it.

CREATE OR REPLACE FUNCTION report_advanced(p_module text, p_library_id uuid, p_owner_id uuid)
RETURNS TABLE (id uuid, name text, op1_today integer, op2_today integer, op1_week integer, op2_week integer,
               op1_month integer, op2_month integer, op1_year integer, op2_year integer, op1_overall integer,
               op2_overall integer, last_operation_date timestamp, last_operation_event_id integer, last_book text)
LANGUAGE sql STABLE AS $$
    SELECT r.device_id, r.name,
           count(*) FILTER (WHERE r.event_id = 1 AND r.date_event::date = current_date)::integer,
           count(*) FILTER (WHERE r.event_id = 2 AND r.date_event::date = current_date)::integer,
           count(*) FILTER (WHERE r.event_id = 1 AND r.date_event >= current_date - 6)::integer,
           count(*) FILTER (WHERE r.event_id = 2 AND r.date_event >= current_date - 6)::integer,
           count(*) FILTER (WHERE r.event_id = 1 AND date_trunc('month', r.date_event) = date_trunc('month', localtimestamp))::integer,
           count(*) FILTER (WHERE r.event_id = 2 AND date_trunc('month', r.date_event) = date_trunc('month', localtimestamp))::integer,
           count(*) FILTER (WHERE r.event_id = 1 AND date_trunc('year', r.date_event) = date_trunc('year', localtimestamp))::integer,
           count(*) FILTER (WHERE r.event_id = 2 AND date_trunc('year', r.date_event) = date_trunc('year', localtimestamp))::integer,
           count(*) FILTER (WHERE r.event_id = 1)::integer,
           count(*) FILTER (WHERE r.event_id = 2)::integer,
           max(r.date_event) FILTER (WHERE r.event_id IN (1, 2)),
           (array_agg(r.event_id ORDER BY r.date_event DESC) FILTER (WHERE r.event_id IN (1, 2)))[1],
           (array_agg(r.message ORDER BY r.date_event DESC) FILTER (WHERE r.event_id IN (1, 2)))[1]
    FROM report_events r JOIN lib_libraries l ON l.id = r.library_id
    WHERE r.module = p_module AND l.owner_id = p_owner_id AND (p_library_id IS NULL OR r.library_id = p_library_id)
    GROUP BY r.device_id, r.name
    ORDER BY r.name, r.device_id;
$$;

CREATE OR REPLACE FUNCTION report_dated(p_module text, p_date_from timestamp, p_date_to timestamp, p_library_id uuid,
                                        p_owner_id uuid)
RETURNS TABLE (id uuid, name text, op1_by_period integer, op2_by_period integer)
LANGUAGE sql STABLE AS $$
    SELECT r.device_id, r.name,
           count(*) FILTER (WHERE r.event_id = 1 AND (p_date_from IS NULL OR r.date_event >= p_date_from)
                                                 AND (p_date_to IS NULL OR r.date_event <= p_date_to))::integer,
           count(*) FILTER (WHERE r.event_id = 2 AND (p_date_from IS NULL OR r.date_event >= p_date_from)
                                                 AND (p_date_to IS NULL OR r.date_event <= p_date_to))::integer
    FROM report_events r JOIN lib_libraries l ON l.id = r.library_id
    WHERE r.module = p_module AND l.owner_id = p_owner_id AND (p_library_id IS NULL OR r.library_id = p_library_id)
    GROUP BY r.device_id, r.name
    ORDER BY r.name, r.device_id;
$$;

CREATE OR REPLACE FUNCTION public.web_report_stations_advanced_get(p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, checkouts_today integer, checkins_today integer, checkouts_by_last_week integer,
               checkins_by_last_week integer, checkouts_by_current_month integer, checkins_by_current_month integer,
               checkouts_by_current_year integer, checkins_by_current_year integer, checkouts_overall integer,
               checkins_overall integer, last_operation_date timestamp, last_operation_event_id integer,
               last_book text)
LANGUAGE sql STABLE AS $$
    SELECT * FROM report_advanced('stations', p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_gates_advanced_get(p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, entries_today integer, exits_today integer, entries_by_last_week integer,
               exits_by_last_week integer, entries_by_current_month integer, exits_by_current_month integer,
               entries_by_current_year integer, exits_by_current_year integer, entries_overall integer,
               exits_overall integer, last_operation_date timestamp)
LANGUAGE sql STABLE AS $$
    SELECT id, name, op1_today, op2_today, op1_week, op2_week, op1_month, op2_month, op1_year, op2_year,
           op1_overall, op2_overall, last_operation_date
    FROM report_advanced('gates', p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_skud_advanced_get(p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, entries_today integer, exits_today integer, entries_by_last_week integer,
               exits_by_last_week integer, entries_by_current_month integer, exits_by_current_month integer,
               entries_by_current_year integer, exits_by_current_year integer, entries_overall integer,
               exits_overall integer, last_operation_date timestamp)
LANGUAGE sql STABLE AS $$
    SELECT id, name, op1_today, op2_today, op1_week, op2_week, op1_month, op2_month, op1_year, op2_year,
           op1_overall, op2_overall, last_operation_date
    FROM report_advanced('acs_readers', p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_safe_keepers_advanced_get(p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, books_put_today integer, books_taken_today integer,
               books_put_by_last_week integer, books_taken_by_last_week integer,
               books_put_by_current_month integer, books_taken_by_current_month integer,
               books_put_by_current_year integer, books_taken_by_current_year integer, books_put_overall integer,
               books_taken_overall integer, last_operation_date timestamp)
LANGUAGE sql STABLE AS $$
    SELECT id, name, op1_today, op2_today, op1_week, op2_week, op1_month, op2_month, op1_year, op2_year,
           op1_overall, op2_overall, last_operation_date
    FROM report_advanced('safe_keepers', p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_smart_shelves_advanced_get(p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, books_taken_today integer, books_returned_today integer,
               books_taken_by_last_week integer, books_returned_by_last_week integer,
               books_taken_by_current_month integer, books_returned_by_current_month integer,
               books_taken_by_current_year integer, books_returned_by_current_year integer,
               books_taken_overall integer, books_returned_overall integer, last_operation_date timestamp)
LANGUAGE sql STABLE AS $$
    SELECT id, name, op1_today, op2_today, op1_week, op2_week, op1_month, op2_month, op1_year, op2_year,
           op1_overall, op2_overall, last_operation_date
    FROM report_advanced('smart_shelves', p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_desktop_readers_get(p_date_from timestamp, p_date_to timestamp,
                                                                 p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, checkouts_by_period integer, checkins_by_period integer)
LANGUAGE sql STABLE AS $$
    SELECT * FROM report_dated('desktop_readers', p_date_from, p_date_to, p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_gates_get(p_date_from timestamp, p_date_to timestamp, p_library_id uuid,
                                                       p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, entries_by_period integer, exits_by_period integer)
LANGUAGE sql STABLE AS $$
    SELECT * FROM report_dated('gates', p_date_from, p_date_to, p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_skud_get(p_date_from timestamp, p_date_to timestamp, p_library_id uuid,
                                                      p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, entries_by_period integer, exits_by_period integer)
LANGUAGE sql STABLE AS $$
    SELECT * FROM report_dated('acs_readers', p_date_from, p_date_to, p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_safe_keepers_get(p_date_from timestamp, p_date_to timestamp,
                                                              p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, books_put_by_period integer, books_taken_by_period integer)
LANGUAGE sql STABLE AS $$
    SELECT * FROM report_dated('safe_keepers', p_date_from, p_date_to, p_library_id, p_owner_id);
$$;

CREATE OR REPLACE FUNCTION public.web_report_smart_shelves_get(p_date_from timestamp, p_date_to timestamp,
                                                               p_library_id uuid, p_owner_id uuid, p_login_id integer)
RETURNS TABLE (id uuid, name text, books_taken_by_period integer, books_returned_by_period integer)
LANGUAGE sql STABLE AS $$
    SELECT * FROM report_dated('smart_shelves', p_date_from, p_date_to, p_library_id, p_owner_id);
$$;
